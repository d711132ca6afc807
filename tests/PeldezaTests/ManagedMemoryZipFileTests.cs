/*
 * Exercises ManagedMemoryZipFile as an ISaveManager that keeps a zip in memory. Entries are
 * written between BeginSave and EndSave through each kind of save task, then read back through
 * each kind of load task. The tests also write the zip to a stream and load it back, build a zip
 * from a folder in the save container, and find or delete entries by name. NewZip gives a zip
 * backed by a new memory stream, while a bare constructor has no zip, which the failing cases use.
 * Only the folder test runs the game, so g_SaveManager has the TempSaveRoot container to write
 * into.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Peldeza.Engine;
using Peldeza.Storage;
using Xunit;

namespace PeldezaTests
{
    public class ManagedMemoryZipFileTests : IDisposable
    {
        readonly TempSaveRoot Saves = new TempSaveRoot();

        public void Dispose()
        {
            Saves.Dispose();
        }

        static ManagedMemoryZipFile NewZip()
        {
            ManagedMemoryZipFile Zip = new ManagedMemoryZipFile();
            // CreateZip sets the zip's own stream field through out, so ZIP and _DataMemoryStream
            // are made together.
            Zip.ZIP = ManagedMemoryZipFile.CreateZip(out Zip._DataMemoryStream);
            return Zip;
        }

        static string LoadText(ISaveManager in_Manager, string in_Name)
        {
            string text = null;
            // The reader task writes into the captured local, which is how the loaded text comes
            // back as the result.
            in_Manager.Load(in_Name, (LoadTaskStreamReader)(r => text = r.ReadToEnd()));
            return text;
        }

        [Fact]
        public void SavesEntriesThroughEachTaskAndLoadsThemBack()
        {
            ManagedMemoryZipFile Zip = NewZip();
            // Saving before BeginSave returns false.
            Assert.False(Zip.Save("b.txt", false, (SaveTaskStreamWriter)(w => w.Write("x"))));

            Zip.BeginSave();
            // Each task kind writes its own entry: binary, text, raw stream, and a ready stream
            // added directly.
            Assert.True(Zip.Save(@"Worlds\a.bin", false, (SaveTaskBinaryWriter)(w => w.Write(1234))));
            Assert.True(Zip.Save("b.txt", false, (SaveTaskStreamWriter)(w => w.Write("hello"))));
            Assert.True(Zip.Save("c.raw", false, (StreamTask)(s => s.Write(new byte[] { 7, 8 }, 0, 2))));
            Assert.True(Zip.AddNewEntry(new MemoryStream(new byte[] { 9 }), "d.raw"));
            Zip.EndSave();

            int number = 0, version = 0;
            byte[] bytes = new byte[3];
            Assert.True(Zip.Load(@"Worlds\a.bin", (LoadTaskBinaryReader)(r => number = r.ReadInt32())));
            Assert.Equal(1234, number);
            // The entry holds only the int that was written, and the versioned reader reports a
            // version of byte.MaxValue.
            Assert.True(Zip.Load(@"Worlds\a.bin", (LoadTaskBinaryReaderWithVersion)((r, v) => version = v)));
            Assert.Equal(byte.MaxValue, version);
            Assert.Equal("hello", LoadText(Zip, "b.txt"));
            // Each read fills its own part of bytes: 7 and 8 from c.raw, then 9 from d.raw.
            Assert.True(Zip.Load("c.raw", (StreamTask)(s => s.Read(bytes, 0, 2))));
            Assert.True(Zip.Load("d.raw", (StreamTask)(s => s.Read(bytes, 2, 1))));
            Assert.Equal(new byte[] { 7, 8, 9 }, bytes);
        }

        [Fact]
        public void ZipWrittenToDiskLoadsBackFromTheStream()
        {
            ManagedMemoryZipFile Zip = NewZip();
            Zip.BeginSave();
            Zip.Save(@"Worlds\b.txt", false, (SaveTaskStreamWriter)(w => w.Write("hello")));
            Zip.EndSave();
            MemoryStream Disk = new MemoryStream();
            Zip.WriteZipToDisk(Disk);

            ManagedMemoryZipFile Loaded = new ManagedMemoryZipFile();
            // The position is set back to 0 because WriteZipToDisk left it at the end of what it
            // wrote.
            Disk.Position = 0;
            Loaded.LoadFromStream(Disk);
            Assert.Equal("hello", LoadText(Loaded, @"Worlds\b.txt"));
        }

        [Fact]
        public void AggregatesAStorageFolderIntoOneZipThatFillsAnotherFromTheFile()
        {
            // One frame sets g_SaveManager up on the temporary container before the files are
            // saved into it.
            GameRunner.Run(1);
            foreach (string name in new[] { @"World\a.r", @"World\b.s", @"World\Sub\c", @"World\Screenshots\d.r" })
                g_SaveManager.GET.Save(name, false, (SaveTaskStreamWriter)(w => w.Write(name)));

            ManagedMemoryZipFile Zip = NewZip();
            // The asserts below show the result: the zip is written to World\World.zip and ZIP is
            // null afterwards. a.r is kept, and Sub\c is found as Sub\c.r, while b.s and the
            // Screenshots file are left out.
            Assert.True(Zip.AggregateDirectoryIntoZip("World", true, true, ".zip", ".s"));
            Assert.Null(Zip.ZIP);
            Assert.True(File.Exists(Path.Combine(Saves.Container, "World", "World.zip")));

            ManagedMemoryZipFile Filled = new ManagedMemoryZipFile();
            // A file that isn't there returns false.
            Assert.False(Filled.FillZipFromFile(@"World\Missing.zip"));
            Assert.True(Filled.FillZipFromFile(@"World\World.zip"));
            Assert.Equal(@"World\a.r", LoadText(Filled, "a.r"));
            Assert.Equal(@"World\Sub\c", LoadText(Filled, @"Sub\c.r"));
            Assert.False(Filled.FileExists("b.s"));
            Assert.False(Filled.FileExists(@"Screenshots\d.r"));

            ManagedMemoryZipFile Corrupted = NewZip();
            // With SaveDeviceCorrupted set, aggregating returns false.
            Corrupted.SaveDeviceCorrupted = true;
            Assert.False(Corrupted.AggregateDirectoryIntoZip("World", false, true, ".zip", ".s"));
        }

        [Fact]
        public void FindsAndDeletesEntriesInsideTheZip()
        {
            ManagedMemoryZipFile Zip = new ManagedMemoryZipFile();
            // Without a zip, both adding an entry and looking one up return false.
            Assert.False(Zip.AddNewEntry(new MemoryStream(), "a.r"));
            Assert.False(Zip.FileExists("a.r"));

            Zip = NewZip();
            Zip.BeginSave();
            foreach (string name in new[] { @"W\a.r", @"W\b.s", "c.r" })
                Zip.Save(name, false, (SaveTaskStreamWriter)(w => w.Write(name)));
            // The folder entry is added straight on the zip, bypassing Save.
            Zip.ZIP.AddDirectory("Folder");
            Zip.EndSave();

            Assert.True(Zip.FileExists(@"W\a.r"));
            // Names must match the full path, so a.r alone doesn't find W\a.r, and loading it
            // returns false.
            Assert.False(Zip.FileExists("a.r"));
            Assert.False(Zip.Load("a.r", (StreamTask)(s => { })));
            // A folder is found with or without a trailing backslash; a file name or an unknown
            // folder is not.
            Assert.True(Zip.DirectoryExists(@"Folder\"));
            Assert.True(Zip.DirectoryExists("Folder"));
            Assert.False(Zip.DirectoryExists("c.r"));
            Assert.False(Zip.DirectoryExists(@"Other\"));

            Zip.BeginSave();
            Queue<string> names = new Queue<string>(new[] { "c.r", "missing.r" });
            // Deleting from a queue returns how many were deleted: c.r is, missing.r isn't, so the
            // count is 1.
            Assert.Equal(1, Zip.Delete(ref names));
            // With .s given, W\b.s is not deleted, and the last assert shows it is still there.
            Assert.False(Zip.Delete(@"W\b.s", false, ".s"));
            Assert.True(Zip.Delete(@"W\a.r", false));
            Assert.False(Zip.Delete("missing.r", false));
            // Passing true here throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => Zip.Delete("W", true));
            Zip.EndSave();

            Assert.False(Zip.FileExists("c.r"));
            Assert.False(Zip.FileExists(@"W\a.r"));
            Assert.True(Zip.FileExists(@"W\b.s"));
        }
    }
}
