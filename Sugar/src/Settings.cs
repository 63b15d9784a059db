using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Sugar
{
    /// <summary>
    /// The environments of the app's environments.json; the active one's name is kept in Preferences.
    /// </summary>
    public class Settings
    {
        public static Settings Instance { get; } = new Settings();

        SugarConfiguration[] environments;

        /// <summary>
        /// Deserialises synchronously, so the task is complete as soon as the file is open.
        /// </summary>
        public async Task RefreshEnvironmentsAsync()
        {
            using (var stream = await FileSystem.OpenAppPackageFileAsync("environments.json"))
                environments = JsonSerializer.Deserialize<SugarConfiguration[]>(stream);
        }

        public string ActiveEnvironment
        {
            get => Preferences.Get(nameof(ActiveEnvironment), environments[0].Name);
            private set => Preferences.Set(nameof(ActiveEnvironment), value);
        }

        public SugarConfiguration Active
        {
            get
            {
                var name = ActiveEnvironment;
                return environments.FirstOrDefault(x => x.Name == name);
            }
        }

        public void SwapEnvironment()
        {
            var name = ActiveEnvironment;
            var index = Array.FindIndex(environments, x => x.Name == name);
            ActiveEnvironment = environments[(index + 1) % environments.Length].Name;
        }
    }
}
