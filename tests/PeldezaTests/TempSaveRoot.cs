/*
 * For tests that save: points the save root at a new temp folder and gives the engine a save
 * manager and device not yet started; Dispose puts back the save root, save manager, device,
 * engine settings and strings' language it found, and deletes the folder.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Storage;
using Peldeza.Engine;
using Peldeza.Storage;

namespace PeldezaTests
{
    public sealed class TempSaveRoot : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "PeldezaSaves" + Guid.NewGuid().ToString("N"));
        private readonly string FoundSaveRoot = StorageDevice.SaveRoot;
        private readonly g_SaveManager FoundSaveManager = g_SaveManager.GET;
        private readonly SaveDevice FoundSaveDevice = g_SaveManager.SaveDevice;
        private readonly g_EngineSettings FoundSettings = g_EngineSettings.GET;
        private readonly Languages FoundLanguage = GSs.CurrentLanguage;

        public TempSaveRoot()
        {
            StorageDevice.SaveRoot = Folder;
            g_SaveManager.GET = new g_SaveManager();
            g_SaveManager.SaveDevice = new SaveDevice();
        }

        /// <summary>
        /// The folder of the title's storage container.
        /// </summary>
        public string Container
        {
            get { return Path.Combine(Folder, g_EngineConstants.TitleName); }
        }

        public void Dispose()
        {
            StorageDevice.SaveRoot = FoundSaveRoot;
            g_SaveManager.GET = FoundSaveManager;
            g_SaveManager.SaveDevice = FoundSaveDevice;
            g_EngineSettings.GET = FoundSettings;
            GSs.CurrentLanguage = FoundLanguage;
            GSs.BuildForLanguage(FoundSettings.ChosenLanguage);
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }
}
