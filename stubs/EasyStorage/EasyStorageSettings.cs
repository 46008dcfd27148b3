// Stand-in for EasyStorage's EasyStorageSettings and Language (the Xbox 360 save-device library),
// which choose the language of its device prompts.
namespace EasyStorage
{
    /// <summary>
    /// A language the device prompts can be shown in.
    /// </summary>
    public enum Language
    {
        English,
    }

    /// <summary>
    /// Settings of the save device.
    /// </summary>
    public static class EasyStorageSettings
    {
        /// <summary>
        /// Chooses the languages of the device prompts. The PC's one device never prompts, so there is
        /// no text to choose a language for.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }
}
