/*
 * Holds recorded keyboard, mouse and player states, each keyed by a frame value, and writes them
 * as a compressed XML replay file. Callers fill the live dictionaries through the getters.
 * SaveToXML then copies each dictionary into a public list of KS, MS or PS entries that carry the
 * frame in F, and serializes the whole object. The dictionaries are marked XmlIgnore, so only the
 * lists and the two header fields reach the file.
 */
using Peldeza.Compression;

namespace Peldeza.Engine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    [Serializable]
    public class RecordableData
    {
        /// <summary>
        /// This field is set from the RecordingLength argument just before serializing.
        /// </summary>
        public long LengthOfRecordedFrames;
        public string NameOfRecording;
        /// <summary>
        /// These lists are what XmlSerializer writes. They stay null until the first SaveToXML and
        /// are rebuilt from the dictionaries on every save.
        /// </summary>
        public List<KS> _KeyboardSaveData;
        public List<MS> _MouseSaveData;
        public List<PS> _PlayerSaveData;

        /// <summary>
        /// XmlSerializer cannot write Dictionary types, so these are ignored and mirrored into the
        /// lists above.
        /// </summary>
        [XmlIgnore] private readonly Dictionary<long, KeyboardState> KeyboardData = new Dictionary<long, KeyboardState>();
        [XmlIgnore] private readonly Dictionary<long, MouseState> MouseData = new Dictionary<long, MouseState>();
        [XmlIgnore] private readonly Dictionary<long, PS> PlayerData = new Dictionary<long, PS>();

        /// <summary>
        /// These getters return the live dictionaries and not copies, so callers record by adding
        /// entries directly. The readonly modifier only stops the field from being reassigned.
        /// </summary>
        public Dictionary<long, KeyboardState> GetKeyBoardData()
        {
            return KeyboardData;
        }

        public Dictionary<long, MouseState> GetMouseData()
        {
            return MouseData;
        }

        public Dictionary<long, PS> GetPlayerData()
        {
            return PlayerData;
        }

        /// <summary>
        /// Reads back what SaveToXML wrote for the name in_Name: the file is found at the same place and
        /// under the same name, decompressed and deserialized, and the dictionaries are refilled from
        /// the KS, MS and PS lists, each entry under its frame F. With no such file it gives null,
        /// and the controller then goes back to live input.
        /// </summary>
        public static RecordableData LoadFromXML(string in_Name)
        {
            var filename = "Recording " + in_Name + ".replay";
            filename = filename.Replace(':', '-');
            filename = filename.Replace('/', '-');
            var loadLoc = Path.Combine(Environment.CurrentDirectory, "Recordings", filename);
            if (!File.Exists(loadLoc))
                return null;

            var compression = new CompressionDeflateSharp();
            byte[] data = compression.Decompress(File.ReadAllBytes(loadLoc));
            var ser = new XmlSerializer(typeof(RecordableData));
            var loaded = (RecordableData)ser.Deserialize(new MemoryStream(data));
            foreach (KS ks in loaded._KeyboardSaveData)
                loaded.KeyboardData.Add(ks.F, new KeyboardState(ks.D));
            foreach (MS ms in loaded._MouseSaveData)
                loaded.MouseData.Add(ms.F, new MouseState(ms.x, ms.y, ms.wh, ms.lb, ms.mb, ms.rb, ms.xb1, ms.xb2));
            foreach (PS ps in loaded._PlayerSaveData)
                loaded.PlayerData.Add(ps.F, ps);
            return loaded;
        }

        public void SaveToXML(long RecordingLength, string in_Name)
        {
            if (KeyboardData != null && MouseData != null)
            {
                _KeyboardSaveData = new List<KS>(KeyboardData.Count);
                _MouseSaveData = new List<MS>(MouseData.Count);
                _PlayerSaveData = new List<PS>(PlayerData.Count);
                // Dictionary enumeration order is not specified, but each entry stores its key in
                // F, so frames can still be matched after loading.
                foreach (KeyValuePair<long, KeyboardState> kspair in KeyboardData)
                    _KeyboardSaveData.Add(new KS(kspair.Value, kspair.Key));
                foreach (KeyValuePair<long, MouseState> mspair in MouseData)
                    _MouseSaveData.Add(new MS(mspair.Value, mspair.Key));
                // PS entries are stored as they are, and their dictionary key is not copied in. F
                // therefore holds whatever the caller passed when building the PS.
                foreach (KeyValuePair<long, PS> pspair in PlayerData)
                    _PlayerSaveData.Add(pspair.Value);
                // Files go to a Recordings folder under the current working directory, which is
                // created if it is missing.
                var saveLoc = Path.Combine(Environment.CurrentDirectory, "Recordings");
                if (!Directory.Exists(saveLoc))
                    Directory.CreateDirectory(saveLoc);
                // Colons and slashes are not allowed in Windows file names, so they become dashes.
                // For example, in_Name "a:b/c" gives "Recording a-b-c.replay".
                var filename = "Recording " + in_Name + ".replay";
                filename = filename.Replace(':', '-');
                filename = filename.Replace('/', '-');
                saveLoc = Path.Combine(saveLoc, filename);
                // FileMode.Create overwrites an existing recording with the same name.
                using (var fs = File.Open(saveLoc, FileMode.Create, FileAccess.Write))
                {
                    var ser = new XmlSerializer(typeof(RecordableData));
                    // This is set before Serialize so that the length is written into the XML.
                    LengthOfRecordedFrames = RecordingLength;
                    // The XML is built fully in memory and compressed as one block, so the file
                    // holds only compressed bytes.
                    MemoryStream memStream = new MemoryStream();
                    ser.Serialize(memStream, this);
                    var compression = new CompressionDeflateSharp();
                    byte[] data = compression.Compress(memStream.ToArray());
                    fs.Write(data, 0, data.Length);
                }
            }
        }
    }

    [Serializable]
    public class KS
    {
        /// <summary>
        /// D holds the pressed keys and F holds the frame value.
        /// </summary>
        public Keys[] D;

        public long F;

        /// <summary>
        /// XmlSerializer requires a public parameterless constructor to read these classes back.
        /// </summary>
        public KS()
        {
        }

        public KS(KeyboardState in_Data, long in_FrameTime)
        {
            // Only pressed keys are kept, so every key not listed counts as released.
            D = in_Data.GetPressedKeys();
            F = in_FrameTime;
        }
    }

    [Serializable]
    public class MS
    {
        public long F;
        /// <summary>
        /// The five buttons are packed into this one bit set. The lb to xb2 properties are
        /// internal, so XmlSerializer skips them and flags alone carries button state into the
        /// file.
        /// </summary>
        public MouseFlags flags;
        public int wh;
        public int x;
        public int y;

        public MS()
        {
        }

        public MS(MouseState in_Data, long in_FrameTime)
        {
            x = in_Data.X;
            y = in_Data.Y;
            // Each setter only adds its bit when the button is pressed and never clears it, which
            // works because flags starts at zero in a new MS. For example, if left and X1 are
            // pressed, flags becomes lb|xb1 and the getters report Pressed only for those two.
            lb = in_Data.LeftButton;
            rb = in_Data.RightButton;
            mb = in_Data.MiddleButton;
            xb1 = in_Data.XButton1;
            xb2 = in_Data.XButton2;
            wh = in_Data.ScrollWheelValue;
            F = in_FrameTime;
        }

        internal ButtonState lb
        {
            get
            {
                // The getter reports Pressed only when the lb bit is set.
                if ((flags & MouseFlags.lb) != MouseFlags.lb)
                    return ButtonState.Released;
                else
                    return ButtonState.Pressed;
            }
            private set
            {
                if (value == ButtonState.Pressed)
                    flags |= MouseFlags.lb;
            }
        }

        internal ButtonState rb
        {
            get
            {
                if ((flags & MouseFlags.rb) != MouseFlags.rb)
                    return ButtonState.Released;
                else
                    return ButtonState.Pressed;
            }
            private set
            {
                if (value == ButtonState.Pressed)
                    flags |= MouseFlags.rb;
            }
        }

        internal ButtonState mb
        {
            get
            {
                if ((flags & MouseFlags.mb) != MouseFlags.mb)
                    return ButtonState.Released;
                else
                    return ButtonState.Pressed;
            }
            private set
            {
                if (value == ButtonState.Pressed)
                    flags |= MouseFlags.mb;
            }
        }

        internal ButtonState xb1
        {
            get
            {
                if ((flags & MouseFlags.xb1) != MouseFlags.xb1)
                    return ButtonState.Released;
                else
                    return ButtonState.Pressed;
            }
            private set
            {
                if (value == ButtonState.Pressed)
                    flags |= MouseFlags.xb1;
            }
        }

        internal ButtonState xb2
        {
            get
            {
                if ((flags & MouseFlags.xb2) != MouseFlags.xb2)
                    return ButtonState.Released;
                else
                    return ButtonState.Pressed;
            }
            private set
            {
                if (value == ButtonState.Pressed)
                    flags |= MouseFlags.xb2;
            }
        }
    }

    [Serializable]
    public class PS
    {
        public long F;
        public double pitch;
        public Vector3 playerPos;
        public Vector3 playerVel;
        public double yaw;

        public PS()
        {
        }

        /// <summary>
        /// The arguments go in the order yaw, pitch, frame, position, velocity, which differs from
        /// the field order.
        /// </summary>
        public PS(double in_Yaw, double in_Pitch, long in_FrameTime, Vector3 PlayerPos, Vector3 PlayerVel)
        {
            yaw = in_Yaw;
            pitch = in_Pitch;
            playerPos = PlayerPos;
            playerVel = PlayerVel;
            F = in_FrameTime;
        }
    }
}
