/*
 * Moves the launcher window with two sliders bounded so that the window, whose size depends on the
 * "full" or "bottom" layout, stays inside the work area. Loaded sets the slider maxima, applies
 * the stored top and left values, and only then sets isLoaded. Each later slider change writes its
 * own coordinate to the registry and dispatches both coordinates to the store. Reset moves the
 * sliders, and those moves are saved through the same change handler.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Launcher.src.components.setting
{
  public partial class Position : UserControl
  {
    /// <summary>
    /// Stays false until Loaded has applied the stored values, so the value changes raised by that
    /// setup are neither written back nor dispatched.
    /// </summary>
    private bool isLoaded = false;

    public Position()
    {
      this.InitializeComponent();
    }

    private void PositionBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (!this.isLoaded)
        return;
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      Rect workArea = SystemParameters.WorkArea;
      switch (App.Store.GetState().Common.Layout)
      {
        case "full":
          // Maximum is the work area minus the window size; a 1080-high work area gives a top
          // maximum of 140 here and 529 for "bottom". Other layouts keep the XAML maxima.
          this.TopSlider.Maximum = workArea.Height - 940.0;
          this.LeftSlider.Maximum = workArea.Width - 1400.0;
          break;
        case "bottom":
          this.TopSlider.Maximum = workArea.Height - 551.0;
          this.LeftSlider.Maximum = workArea.Width - 1438.0;
          break;
      }
      // Convert.ToInt32 turns a missing (null) value into 0, so an absent entry places the window
      // at that edge.
      int top = Convert.ToInt32(Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("top"));
      int left = Convert.ToInt32(Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("left"));
      this.TopSlider.Value = top;
      this.LeftSlider.Value = left;
      this.isLoaded = true;
    }

    private void ResetBtn_Click(object sender, RoutedEventArgs e)
    {
      Rect workArea = SystemParameters.WorkArea;
      string layout = App.Store.GetState().Common.Layout;
      if (layout != "full")
      {
        if (layout != "bottom")
          return;
        // Centres the 1438-wide window horizontally: a 1920-wide work area gives 960 - 719 = 241;
        // top goes to the maximum, the bottom of the work area.
        this.LeftSlider.Value = Convert.ToInt32(workArea.Width / 2.0 - 719.0);
        this.TopSlider.Value = this.TopSlider.Maximum;
      }
      else
      {
        // Centres the 1400×940 window on both axes.
        this.LeftSlider.Value = Convert.ToInt32(workArea.Width / 2.0 - 700.0);
        this.TopSlider.Value = Convert.ToInt32(workArea.Height / 2.0 - 470.0);
      }
    }

    private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (!this.isLoaded)
        return;
      Slider slider = sender as Slider;
      if (slider == null)
        return;
      // The Tag chooses which coordinate is saved; a slider without a string Tag still dispatches
      // below.
      if (slider.Tag is string tag)
      {
        switch (tag)
        {
          case "Left":
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher"))
              key.SetValue("left", (int) this.LeftSlider.Value);
            break;
          case "Top":
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher"))
              key.SetValue("top", (int) this.TopSlider.Value);
            break;
        }
      }
      // The store always receives both coordinates, with fractional slider values truncated by the
      // int casts.
      App.Store.Dispatch(redux.action.common.CommonAction.ChangePosition((int) this.TopSlider.Value, (int) this.LeftSlider.Value));
    }
  }
}
