/*
 * Settings panel that picks the launcher popup type (None, Menu, Random or Custom) and stores it
 * with the custom popup details under SOFTWARE\xslauncher in HKEY_LOCAL_MACHINE. On load, the
 * stored type checks the matching radio button, LoadContent fills the custom fields, and
 * RenderCustomContent shows or hides the custom panel. Saving writes the type, checks and writes
 * the Custom paths and link, writes the "always" flag, then dispatches the stored type to the app
 * store. Reset only re-reads the registry into the fields and leaves the radio buttons as they
 * are.
 */
using Launcher.src.viewers;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using MessageBox = Launcher.src.viewers.MessageBox;

namespace Launcher.src.components.setting
{
  public partial class Menu : UserControl
  {
    public Menu()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Reloads the fields from the registry each time the custom panel is shown, so switching away
    /// from Custom and back discards unsaved edits.
    /// </summary>
    private void RenderCustomContent()
    {
      if (!this.Custom.IsChecked.Value)
      {
        this.PopupContent.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.PopupContent.Visibility = Visibility.Visible;
        this.LoadContent();
      }
    }

    /// <summary>
    /// OpenFileDialog.FileName stays empty when the dialog is cancelled; both Change handlers treat
    /// an empty result as "keep the current text".
    /// </summary>
    private string ChoosePath()
    {
      OpenFileDialog openFileDialog = new OpenFileDialog()
      {
        Filter = "Image Files (JPG,PNG,GIF)|*.JPG;*.PNG;*.GIF"
      };
      openFileDialog.ShowDialog();
      return openFileDialog.FileName;
    }

    /// <summary>
    /// Sets the fields and checkboxes to what the registry holds, so Reset drops the edits. Any read
    /// or parse failure is swallowed part way through.
    /// </summary>
    private void LoadContent()
    {
      try
      {
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
        object banner = registryKey.GetValue("popupBanner");
        object image = registryKey.GetValue("popupImage");
        object href = registryKey.GetValue("popupHref");
        object always = registryKey.GetValue("popupAlways");
        this.Banner.Text = "";
        this.PopupImage.Text = "";
        if (banner != null)
          this.Banner.Text = banner.ToString();
        if (image != null)
          this.PopupImage.Text = image.ToString();
        // An empty stored link counts as no link, matching SaveContent, which writes "" when the
        // link box is unchecked.
        if (href != null && href.ToString() != string.Empty)
        {
          this.HrefCheckBox.IsChecked = true;
          this.Href.Text = href.ToString();
        }
        else
        {
          this.HrefCheckBox.IsChecked = false;
          this.Href.Text = "";
        }
        // Cleared first so a missing value leaves the box unchecked; the stored flag is read back
        // as text, e.g. "True", and parsed.
        this.Always.IsChecked = false;
        if (always == null || !bool.Parse(always.ToString()))
          return;
        this.Always.IsChecked = true;
      }
      catch
      {
      }
    }

    private void SaveContent()
    {
      try
      {
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
        MessageBox messageBox = new MessageBox();
        // The first checked radio in this order decides the type; if none is checked, popupType
        // keeps its stored value and only popupAlways is written.
        if (this.None.IsChecked.Value)
          registryKey.SetValue("popupType", "None");
        else if (this.MenuPopup.IsChecked.Value)
          registryKey.SetValue("popupType", "Menu");
        else if (this.Random.IsChecked.Value)
          registryKey.SetValue("popupType", "Random");
        else if (this.Custom.IsChecked.Value)
        {
          string banner = this.Banner.Text;
          string image = this.PopupImage.Text;
          // Both paths must be non-empty and name existing files; otherwise a failure dialog
          // appears and nothing is written, not even popupAlways.
          if (banner != string.Empty && image != string.Empty && File.Exists(banner) && File.Exists(image))
          {
            registryKey.SetValue("popupType", "Custom");
            registryKey.SetValue("popupBanner", banner);
            registryKey.SetValue("popupImage", image);
            if (this.HrefCheckBox.IsChecked.Value)
              registryKey.SetValue("popupHref", this.Href.Text);
            else
              registryKey.SetValue("popupHref", "");
          }
          else
          {
            messageBox.Title = "실패";
            messageBox.Content = "정상적인 경로를 입력해 주세요.";
            messageBox.ShowDialog();
            return;
          }
        }
        // Written for every type that gets this far, though the checkbox is shown only for Menu
        // and Custom.
        registryKey.SetValue("popupAlways", this.Always.IsChecked.Value);
        App.Store.Dispatch(redux.action.common.CommonAction.ChangePopupType("None"));
        // Reads popupType back from the registry, so it sends the value just written, or the
        // earlier stored one when no radio was checked; if none is stored, ToString on null throws
        // and the catch below reports failure.
        App.Store.Dispatch(redux.action.common.CommonAction.ChangePopupType(registryKey.GetValue("popupType").ToString()));
        messageBox.Title = "저장 완료";
        messageBox.Content = "메뉴 팝업 설정이 완료되었습니다.";
        messageBox.ShowDialog();
      }
      catch
      {
        // Reached by any registry, parse or dialog exception inside the try block.
        new MessageBox() { Title = "실패", Content = "메뉴 팝업 설정을 저장하지 못했습니다." }.ShowDialog();
      }
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
        // An empty or unrecognised type leaves every radio button at its XAML default.
        object popupType = registryKey?.GetValue("popupType");
        if (popupType != null && popupType.ToString() != string.Empty)
        {
          switch (popupType.ToString())
          {
            case "None":
              this.None.IsChecked = true;
              break;
            case "Custom":
              this.Custom.IsChecked = true;
              break;
            case "Menu":
              this.MenuPopup.IsChecked = true;
              break;
            case "Random":
              this.Random.IsChecked = true;
              break;
          }
        }
        this.LoadContent();
      }
      catch
      {
      }
      // Kept outside the try so panel visibility follows the radio buttons even when the registry
      // read fails.
      this.RenderCustomContent();
    }

    /// <summary>
    /// Shared by the radio buttons; the "always" checkbox applies only to the Menu and Custom
    /// popups.
    /// </summary>
    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
      this.RenderCustomContent();
      if (this.MenuPopup.IsChecked.Value || this.Custom.IsChecked.Value)
      {
        this.Always.Visibility = Visibility.Visible;
      }
      else
      {
        this.Always.Visibility = Visibility.Collapsed;
      }
    }

    private void Reset_Click(object sender, RoutedEventArgs e)
    {
      this.LoadContent();
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
      this.SaveContent();
    }

    private void PopupImageChange_Click(object sender, RoutedEventArgs e)
    {
      string path = this.ChoosePath();
      if (path == string.Empty)
        return;
      this.PopupImage.Text = path;
    }

    private void BannerChange_Click(object sender, RoutedEventArgs e)
    {
      string path = this.ChoosePath();
      if (path == string.Empty)
        return;
      this.Banner.Text = path;
    }

    /// <summary>
    /// Shows the link field only while the link checkbox is checked.
    /// </summary>
    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
      if (this.HrefCheckBox.IsChecked.Value)
      {
        this.HrefContent.Visibility = Visibility.Visible;
      }
      else
      {
        this.HrefContent.Visibility = Visibility.Collapsed;
      }
    }
  }
}
