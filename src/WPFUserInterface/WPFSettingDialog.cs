using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using ProductSettings;

namespace WPFUserInterface
{
    /// <summary>
    /// The export options dialog, built in code: a check box for each option of
    /// CommonSettings.getSettings, and an OK button that writes the ticks back, saves them and
    /// closes the window.
    /// </summary>
    public class WPFSettingDialog : Window
    {
        // The saved options: one small XML file in the user's application-data folder.
        private static readonly string settingsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VMExportLibrary", "CommonSettings.xml");

        private readonly CheckBox normals = new CheckBox { Content = "Export normals", IsChecked = CommonSettings.getSettings.Normals };
        private readonly CheckBox texture = new CheckBox { Content = "Export texture coordinates", IsChecked = CommonSettings.getSettings.Texture };
        private readonly CheckBox dontShowAtConvert = new CheckBox { Content = "Don't show this dialog at conversion", IsChecked = CommonSettings.getSettings.CheckBoxDontShowAtConvert };

        public WPFSettingDialog()
        {
            Title = "Export options";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            Button ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(0, 10, 0, 0) };
            ok.Click += OnOk;

            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(normals);
            panel.Children.Add(texture);
            panel.Children.Add(dontShowAtConvert);
            panel.Children.Add(ok);
            Content = panel;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            CommonSettings settings = CommonSettings.getSettings;
            settings.Normals = normals.IsChecked == true;
            settings.Texture = texture.IsChecked == true;
            settings.CheckBoxDontShowAtConvert = dontShowAtConvert.IsChecked == true;

            Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));
            using (FileStream stream = File.Create(settingsPath))
            {
                new XmlSerializer(typeof(CommonSettings)).Serialize(stream, settings);
            }
            Close();
        }

        /// <summary>
        /// Reads the saved options into CommonSettings.getSettings; with nothing saved yet, the
        /// defaults stay.
        /// </summary>
        public static void LoadCommonOptions()
        {
            if (!File.Exists(settingsPath))
            {
                return;
            }
            CommonSettings saved;
            using (FileStream stream = File.OpenRead(settingsPath))
            {
                saved = (CommonSettings)new XmlSerializer(typeof(CommonSettings)).Deserialize(stream);
            }
            CommonSettings.getSettings.Normals = saved.Normals;
            CommonSettings.getSettings.Texture = saved.Texture;
            CommonSettings.getSettings.CheckBoxDontShowAtConvert = saved.CheckBoxDontShowAtConvert;
        }
    }
}
