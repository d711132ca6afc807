/*
 * Exercises the engine's save manager against a temporary save root. Each test instance creates a
 * TempSaveRoot, and Dispose removes it and puts back the engine state it replaced. Saves and loads
 * go through typed task delegates (binary writer, versioned binary reader, text, raw stream). Each
 * test checks both the manager's bool result and the files under Saves.Container.
 * GameRunner.Run(1) starts the game before work that needs a ready device. The failure test calls
 * Save before that run, to see false when no device is ready.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Peldeza.Engine;
using Peldeza.Storage;
using Xunit;

namespace PeldezaTests
{
    public class SaveManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, manager
        /// and device.
        /// </summary>
        readonly TempSaveRoot Saves = new TempSaveRoot();
        ISaveManager Manager
        {
            // Read on each use, because TempSaveRoot replaces g_SaveManager.GET.
            get { return g_SaveManager.GET; }
        }

        public void Dispose()
        {
            Saves.Dispose();
        }

        void SaveText(string in_Name, string in_Text)
        {
            // The cast picks the text-writer overload of Save; each helper save must succeed.
            Assert.True(Manager.Save(in_Name, false, (SaveTaskStreamWriter)(w => w.Write(in_Text))));
        }

        [Fact]
        public void AfterStartupStorageSavesThroughEachTaskIntoTheContainerAndLoadsThemBack()
        {
            GameRunner.Run(1);

            // Backslash paths become nested folders under the container, as the File.Exists check
            // below shows.
            Assert.True(Manager.Save(@"Worlds\One\a.bin", true, (SaveTaskBinaryWriter)(w => w.Write(1234))));
            Assert.True(Manager.Save(@"Worlds\b.txt", false, (SaveTaskStreamWriter)(w => w.WriteLine("hello"))));
            Assert.True(Manager.Save("c.raw", true, (StreamTask)(s => s.Write(new byte[] { 7, 8 }, 0, 2))));
            Assert.True(File.Exists(Path.Combine(Saves.Container, "Worlds", "One", "a.bin")));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(Saves.Container, "Worlds", "b.txt")).Trim());

            int number = 0, version = 0;
            string line = null;
            byte[] bytes = new byte[2];
            Assert.True(Manager.Load(@"Worlds\One\a.bin", (LoadTaskBinaryReader)(r => number = r.ReadInt32())));
            Assert.Equal(1234, number);
            // The versioned reader is expected to report byte.MaxValue for this file.
            Assert.True(Manager.Load(@"Worlds\One\a.bin", (LoadTaskBinaryReaderWithVersion)((r, v) => version = v)));
            Assert.Equal(byte.MaxValue, version);
            Assert.True(Manager.Load(@"Worlds\b.txt", (LoadTaskStreamReader)(r => line = r.ReadLine())));
            Assert.Equal("hello", line);
            Assert.True(Manager.Load("c.raw", (StreamTask)(s => s.Read(bytes, 0, 2))));
            Assert.Equal(new byte[] { 7, 8 }, bytes);
        }

        [Fact]
        public void MissingFilesFailedTasksAndNoDeviceGiveFalse()
        {
            bool called = false;
            // With no device ready yet, Save returns false and never invokes the task.
            Assert.False(Manager.Save("a.raw", false, (StreamTask)(s => called = true)));
            Assert.False(called);

            GameRunner.Run(1);
            // A missing file makes Load return false without calling the task.
            Assert.False(Manager.Load("missing.raw", (StreamTask)(s => called = true)));
            Assert.False(called);

            SaveText("a.raw", "1");
            // A task that throws makes Save return false, and the file keeps its earlier text "1".
            Assert.False(Manager.Save("a.raw", true, (StreamTask)(s => throw new IOException())));
            Assert.Equal("1", File.ReadAllText(Path.Combine(Saves.Container, "a.raw")));
            Assert.False(Manager.Load("a.raw", (StreamTask)(s => throw new IOException())));
        }

        [Fact]
        public void ExistsDeleteAndPurgeActOnTheContainerFolder()
        {
            GameRunner.Run(1);
            // Six files: two in W, one in W\Sub, two at the top, and one .settings file for the
            // purge test.
            foreach (string name in new[] { @"W\a.r", @"W\a.s", @"W\Sub\c.r", "x.r", "y.r", "Keep.settings" })
                SaveText(name, "1");

            Assert.True(Manager.FileExists(@"W\Sub\c.r"));
            Assert.False(Manager.FileExists(@"W\c.r"));
            Assert.True(Manager.DirectoryExists(@"W\Sub"));
            Assert.False(Manager.DirectoryExists("V"));

            Queue<string> names = new Queue<string>(new[] { "x.r", "missing.r" });
            // Delete with a queue returns how many files it removed (missing.r does not count) and
            // leaves the queue empty.
            Assert.Equal(1, Manager.Delete(ref names));
            Assert.Empty(names);
            Assert.False(Manager.FileExists("x.r"));

            // A file whose extension matches the last argument is not deleted, and the call
            // returns false.
            Assert.False(Manager.Delete(@"W\a.s", false, ".s"));
            Assert.True(Manager.Delete(@"W\a.r", false));
            // Deleting the same file a second time gives false.
            Assert.False(Manager.Delete(@"W\a.r", false));
            Assert.False(Manager.Delete("V", true));
            // A recursive delete with an excluded extension returns true, keeps a.s and removes
            // W\Sub.
            Assert.True(Manager.Delete("W", true, ".s"));
            Assert.True(Manager.FileExists(@"W\a.s"));
            Assert.False(Manager.DirectoryExists(@"W\Sub"));

            Manager.PurgeSaveData(true, ".settings");
            // GetFileSystemEntries lists folders as well as files, so this checks that only
            // Keep.settings is left and that no empty folders remain.
            Assert.Equal(new[] { Path.Combine(Saves.Container, "Keep.settings") }, Directory.GetFileSystemEntries(Saves.Container, "*", SearchOption.AllDirectories));
        }
    }
}
