using Launcher.src.viewers;
using Microsoft.Win32;
using Redux;
using Redux.action;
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
    /// Shows the custom banner fields only while Custom is selected, and reloads them from the
    /// registry each time they are shown.
    /// </summary>
    private void RenderCustomContent()
    {
      bool? isChecked = this.Custom.IsChecked;
      if (!isChecked.Value)
      {
        this.PopupContent.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.PopupContent.Visibility = Visibility.Visible;
        this.LoadContent();
      }
    }

    private string ChoosePath()
    {
      OpenFileDialog openFileDialog = new OpenFileDialog()
      {
        Filter = "Image Files (JPG,PNG,GIF)|*.JPG;*.PNG;*.GIF"
      };
      // Cancelling the dialog leaves FileName empty, so callers must ignore an empty result.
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
        object obj1 = registryKey.GetValue("popupBanner");
        object obj2 = registryKey.GetValue("popupImage");
        object obj3 = registryKey.GetValue("popupHref");
        object obj4 = registryKey.GetValue("popupAlways");
        this.Banner.Text = "";
        this.PopupImage.Text = "";
        if (obj1 != null)
          this.Banner.Text = obj1.ToString();
        if (obj2 != null)
          this.PopupImage.Text = obj2.ToString();
        // An empty popupHref is how SaveContent records "no link", so it is treated the same as a
        // missing value.
        if (obj3 != null && obj3.ToString() != string.Empty)
        {
          this.HrefCheckBox.IsChecked = new bool?(true);
          this.Href.Text = obj3.ToString();
        }
        else
        {
          this.HrefCheckBox.IsChecked = new bool?(false);
          this.Href.Text = "";
        }
        // popupAlways is stored from a bool, so its string is "True" or "False", which bool.Parse
        // accepts.
        this.Always.IsChecked = new bool?(false);
        if (obj4 == null || !bool.Parse(obj4.ToString()))
          return;
        this.Always.IsChecked = new bool?(true);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Custom is saved only when both paths name existing files. Otherwise a message is shown and
    /// nothing is written, including popupAlways.
    /// </summary>
    private void SaveContent()
    {
      try
      {
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
        MessageBox messageBox = new MessageBox();
        bool? isChecked = this.None.IsChecked;
        if (isChecked.Value)
          registryKey.SetValue("popupType", (object) "None");
        else if ((isChecked = this.MenuPopup.IsChecked).Value)
          registryKey.SetValue("popupType", (object) "Menu");
        else if ((isChecked = this.Random.IsChecked).Value)
          registryKey.SetValue("popupType", (object) "Random");
        else if ((isChecked = this.Custom.IsChecked).Value)
        {
          string text1 = this.Banner.Text;
          string text2 = this.PopupImage.Text;
          if (text1 != string.Empty && text2 != string.Empty && File.Exists(text1) && File.Exists(text2))
          {
            registryKey.SetValue("popupType", (object) "Custom");
            registryKey.SetValue("popupBanner", (object) text1);
            registryKey.SetValue("popupImage", (object) text2);
            isChecked = this.HrefCheckBox.IsChecked;
            if (isChecked.Value)
              registryKey.SetValue("popupHref", (object) this.Href.Text.ToString());
            else
              registryKey.SetValue("popupHref", (object) "");
          }
          else
          {
            messageBox.Title = "실패";
            messageBox.Content = (object) "정상적인 경로를 입력해 주세요.";
            messageBox.ShowDialog();
            return;
          }
        }
        // Written for every popup type, but only reached after a successful Custom check.
        registryKey.SetValue("popupAlways", (object) this.Always.IsChecked.Value);
        // Dispatching None first makes the next dispatch a change even when the saved type equals
        // the current one.
        App.Store.Dispatch((ReduxAction) redux.action.common.CommonAction.ChangePopupType("None"));
        // Reads the type back from the registry, so a failed Custom save never reaches the store.
        App.Store.Dispatch((ReduxAction) redux.action.common.CommonAction.ChangePopupType(registryKey.GetValue("popupType").ToString()));
        messageBox.Title = "저장 완료";
        messageBox.Content = (object) "메뉴 팝업 설정이 완료되었습니다.";
        messageBox.ShowDialog();
      }
      catch
      {
        new MessageBox() { Title = "실패", Content = (object) "메뉴 팝업 설정을 저장하지 못했습니다." }.ShowDialog();
      }
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
        object obj = registryKey?.GetValue("popupType");
        if (obj != null && obj.ToString() != string.Empty)
        {
          switch (obj.ToString())
          {
            case "None":
              this.None.IsChecked = new bool?(true);
              break;
            case "Custom":
              this.Custom.IsChecked = new bool?(true);
              break;
            case "Menu":
              this.MenuPopup.IsChecked = new bool?(true);
              break;
            case "Random":
              this.Random.IsChecked = new bool?(true);
              break;
          }
        }
        // Custom fields are loaded whatever the type, so they are ready if the user switches to
        // Custom.
        this.LoadContent();
      }
      catch
      {
      }
      // Outside the try so visibility is set even when the registry cannot be read.
      this.RenderCustomContent();
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
      this.RenderCustomContent();
      // The Always option applies only to Menu and Custom popups.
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
      string str = this.ChoosePath();
      if (!(str != string.Empty))
        return;
      this.PopupImage.Text = str;
    }

    private void BannerChange_Click(object sender, RoutedEventArgs e)
    {
      string str = this.ChoosePath();
      if (!(str != string.Empty))
        return;
      this.Banner.Text = str;
    }

    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
      bool? isChecked = this.HrefCheckBox.IsChecked;
      if (isChecked.Value)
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
