// Stand-in for the camera maker's C# SDK wrapper, its native driver and the USB camera: not the
// real SDK. It is one camera that keeps its values in memory, and its physical side is a folder
// (STUB_CAMERA_DIR): the file "settings" is the camera's memory, a file "unplugged" unplugs it and
// a file "still" moved in presses its button. The video is not rendered.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace CSharpWrapperDll {
    /// <summary>
    /// States reported through the device-state callback.
    /// </summary>
    public enum DeviceState {
        DeviceArrived,
        DeviceRemoved,
        NoDevice,
        Streaming,
        DisableStreaming,
        NoState
    }

    /// <summary>
    /// The camera's video and still outputs.
    /// </summary>
    public enum CameraPin {
        Video,
        Still
    }

    /// <summary>
    /// One entry of the block that GetAvailableDevices returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DeviceDetails {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] DevicePath;
    }

    /// <summary>
    /// Size and frame rate of one output.
    /// </summary>
    public struct ImageProperty {
        public int width;
        public int height;
        public int fps;
    }

    /// <summary>
    /// The camera's firmware version.
    /// </summary>
    public struct FWVersionInfo {
        public UInt16 MajorVersion;
        public UInt16 MinorVersion;
        public UInt16 SDKVersion;
        public UInt16 SVNVersion;
    }

    public delegate void FuncptrDeviceStatusCB(ref DeviceState eDevState);

    public unsafe delegate void FuncptrGetStillFrameCB(byte* InputBuff, ref int lBufferLen);

    /// <summary>
    /// The camera. Calls return 0 on success, -1 for a value outside its range and -2 while no
    /// device is open.
    /// </summary>
    public static class CameraSDK {
        private const int SUCCESS = 0;
        private const int FAILURE = -1;
        private const int ERROR_DEVICE_NOT_INITIALIZED = -2;
        private const string SerialNumber = "SC0042-77310";

        /// <summary>
        /// One of the camera's values with its range.
        /// </summary>
        private class Setting {
            public readonly string Name;
            public readonly long Min, Max, Default, Step;
            public long Value;

            public Setting(string name, long min, long max, long defaultValue, long step) {
                Name = name;
                Min = min;
                Max = max;
                Default = defaultValue;
                Step = step;
            }
        }

        private static readonly Setting[] Settings = {
            new Setting("Brightness", 0, 30, 15, 1),
            new Setting("Contrast", 0, 30, 12, 1),
            new Setting("Saturation", 0, 60, 32, 1),
            new Setting("Sharpness", 0, 15, 6, 1),
            new Setting("Gamma", 100, 300, 160, 10),
            new Setting("WhiteBalance", 2800, 6500, 4600, 100),
            new Setting("Gain", 0, 64, 16, 1),
            new Setting("Exposure", 1, 5000, 156, 1),
            new Setting("AutoWhiteBalance", 0, 1, 0, 1),
            new Setting("AutoExposure", 0, 1, 0, 1),
            new Setting("FlipMode", 0, 3, 0, 1),
            new Setting("LEDState", 1, 2, 1, 1),
            new Setting("GameMode", 1, 3, 1, 1)
        };

        private static readonly string Folder = Environment.GetEnvironmentVariable("STUB_CAMERA_DIR") ??
            Path.Combine(Path.GetTempPath(), "stub-camera");
        private static readonly DeviceDetails Details = new DeviceDetails { DevicePath = new byte[260] };
        private static readonly IntPtr DeviceList;

        private static bool opened;
        private static bool wasPlugged;
        private static Timer watcher;
        private static FuncptrDeviceStatusCB deviceStatus;
        private static FuncptrGetStillFrameCB stillFrame;

        static CameraSDK() {
            Directory.CreateDirectory(Folder);
            Encoding.ASCII.GetBytes(@"\\?\usb#stand-in-camera#0001").CopyTo(Details.DevicePath, 0);
            DeviceList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DeviceDetails)));
            Marshal.StructureToPtr(Details, DeviceList, false);
            LoadMemory();
        }

        private static bool Plugged {
            get { return !File.Exists(Path.Combine(Folder, "unplugged")); }
        }

        private static bool IsOpen {
            get { return opened && Plugged; }
        }

        /// <summary>
        /// The camera starts from its memory, or from its defaults where nothing was saved.
        /// </summary>
        private static void LoadMemory() {
            foreach (var setting in Settings) {
                setting.Value = setting.Default;
            }
            var memory = Path.Combine(Folder, "settings");
            if (File.Exists(memory)) {
                foreach (var line in File.ReadAllLines(memory)) {
                    var parts = line.Split('=');
                    var setting = Array.Find(Settings, s => s.Name == parts[0]);
                    if (setting != null && parts.Length == 2) {
                        setting.Value = long.Parse(parts[1]);
                    }
                }
            }
        }

        private static void Report(DeviceState state) {
            if (deviceStatus != null) {
                deviceStatus(ref state);
            }
        }

        /// <summary>
        /// Watches the camera's folder on the thread that called InitializeDShow.
        /// </summary>
        private static unsafe void Watch(object sender, EventArgs e) {
            var plugged = Plugged;
            if (plugged != wasPlugged) {
                wasPlugged = plugged;
                if (plugged) {
                    LoadMemory();
                    Report(DeviceState.DeviceArrived);
                } else {
                    opened = false;
                    Report(DeviceState.DeviceRemoved);
                    Report(DeviceState.NoDevice);
                }
            }
            var still = Path.Combine(Folder, "still");
            if (File.Exists(still)) {
                var frame = File.ReadAllBytes(still);
                File.Delete(still);
                if (IsOpen && stillFrame != null) {
                    int length = frame.Length;
                    fixed (byte* buffer = frame) {
                        stillFrame(buffer, ref length);
                    }
                }
            }
        }

        private static Int32 Get<T>(string name, ref T min, ref T max, ref T defaultValue, ref T value, ref T step) {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            var setting = Array.Find(Settings, s => s.Name == name);
            min = (T)Convert.ChangeType(setting.Min, typeof(T));
            max = (T)Convert.ChangeType(setting.Max, typeof(T));
            defaultValue = (T)Convert.ChangeType(setting.Default, typeof(T));
            value = (T)Convert.ChangeType(setting.Value, typeof(T));
            step = (T)Convert.ChangeType(setting.Step, typeof(T));
            return SUCCESS;
        }

        private static Int32 Get(string name, ref Byte value) {
            Byte unused = 0;
            return Get(name, ref unused, ref unused, ref unused, ref value, ref unused);
        }

        private static Int32 Set(string name, long value) {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            var setting = Array.Find(Settings, s => s.Name == name);
            if (value < setting.Min || value > setting.Max) {
                return FAILURE;
            }
            setting.Value = value;
            Trace.WriteLine("CameraSDK: " + name + " = " + value);
            return SUCCESS;
        }

        public static Int32 InitializeDShow(IntPtr hwnd, FuncptrDeviceStatusCB fpDeviceStatus, FuncptrGetStillFrameCB fpGetStillFrame) {
            deviceStatus = fpDeviceStatus;
            stillFrame = fpGetStillFrame;
            wasPlugged = Plugged;
            watcher = new Timer { Interval = 100 };
            watcher.Tick += Watch;
            watcher.Start();
            return SUCCESS;
        }

        public static Int32 DeinitializeDShow() {
            if (watcher != null) {
                watcher.Dispose();
                watcher = null;
            }
            deviceStatus = null;
            stillFrame = null;
            return SUCCESS;
        }

        public static IntPtr GetAvailableDevices(ref int count) {
            var plugged = Plugged;
            count = plugged ? 1 : 0;
            return plugged ? DeviceList : IntPtr.Zero;
        }

        public static UIntPtr InitializeDevice(byte[] devicePath) {
            if (!Plugged || devicePath == null || !devicePath.SequenceEqual(Details.DevicePath)) {
                return UIntPtr.Zero;
            }
            opened = true;
            return new UIntPtr(1);
        }

        public static Int32 DeinitializeDevice() {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            opened = false;
            return SUCCESS;
        }

        public static Int32 StartPreview() {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            Report(DeviceState.Streaming);
            return SUCCESS;
        }

        public static Int32 StopPreview() {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            Report(DeviceState.DisableStreaming);
            return SUCCESS;
        }

        public static Int32 GetCurrentImageProperty(CameraPin pin, ref ImageProperty property) {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            property.width = pin == CameraPin.Video ? 1280 : 640;
            property.height = pin == CameraPin.Video ? 720 : 480;
            property.fps = pin == CameraPin.Video ? 30 : 0;
            return SUCCESS;
        }

        public static Int32 GetFirmwareVersion(ref FWVersionInfo version) {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            version.MajorVersion = 1;
            version.MinorVersion = 4;
            version.SDKVersion = 2;
            version.SVNVersion = 178;
            return SUCCESS;
        }

        /// <summary>
        /// Writes the serial number, null-terminated, into a 260-byte buffer in the platform's Auto
        /// character set.
        /// </summary>
        public static Int32 GetUniqueID(IntPtr buffer) {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            var text = Marshal.StringToHGlobalAuto(SerialNumber);
            var bytes = new byte[(SerialNumber.Length + 1) * Marshal.SystemDefaultCharSize];
            Marshal.Copy(text, bytes, 0, bytes.Length);
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            Marshal.FreeHGlobal(text);
            return SUCCESS;
        }

        public static Int32 RestoreDefault() {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            foreach (var setting in Settings) {
                setting.Value = setting.Default;
            }
            return SUCCESS;
        }

        public static Int32 SetSaveCameraSettings() {
            if (!IsOpen) {
                return ERROR_DEVICE_NOT_INITIALIZED;
            }
            File.WriteAllLines(Path.Combine(Folder, "settings"), Settings.Select(s => s.Name + "=" + s.Value));
            Trace.WriteLine("CameraSDK: settings saved");
            return SUCCESS;
        }

        public static Int32 GetBrightness(ref Int32 min, ref Int32 max, ref Int32 defaultValue, ref Int32 value, ref Int32 step) { return Get("Brightness", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetBrightness(Int32 value) { return Set("Brightness", value); }
        public static Int32 GetContrast(ref Byte min, ref Byte max, ref Byte defaultValue, ref Byte value, ref Byte step) { return Get("Contrast", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetContrast(Byte value) { return Set("Contrast", value); }
        public static Int32 GetSaturation(ref Byte min, ref Byte max, ref Byte defaultValue, ref Byte value, ref Byte step) { return Get("Saturation", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetSaturation(Byte value) { return Set("Saturation", value); }
        public static Int32 GetSharpness(ref Byte min, ref Byte max, ref Byte defaultValue, ref Byte value, ref Byte step) { return Get("Sharpness", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetSharpness(Byte value) { return Set("Sharpness", value); }
        public static Int32 GetGamma(ref UInt16 min, ref UInt16 max, ref UInt16 defaultValue, ref UInt16 value, ref UInt16 step) { return Get("Gamma", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetGamma(UInt16 value) { return Set("Gamma", value); }
        public static Int32 GetWhiteBalance(ref UInt16 min, ref UInt16 max, ref UInt16 defaultValue, ref UInt16 value, ref UInt16 step) { return Get("WhiteBalance", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetWhiteBalance(UInt16 value) { return Set("WhiteBalance", value); }
        public static Int32 GetGain(ref Byte min, ref Byte max, ref Byte defaultValue, ref Byte value, ref Byte step) { return Get("Gain", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetGain(Byte value) { return Set("Gain", value); }
        public static Int32 GetExposure(ref UInt32 min, ref UInt32 max, ref UInt32 defaultValue, ref UInt32 value, ref UInt32 step) { return Get("Exposure", ref min, ref max, ref defaultValue, ref value, ref step); }
        public static Int32 SetExposure(UInt32 value) { return Set("Exposure", value); }
        public static Int32 GetAutoWhiteBalance(ref Byte value) { return Get("AutoWhiteBalance", ref value); }
        public static Int32 SetAutoWhiteBalance(Byte value) { return Set("AutoWhiteBalance", value); }
        public static Int32 GetAutoExposure(ref Byte value) { return Get("AutoExposure", ref value); }
        public static Int32 SetAutoExposure(Byte value) { return Set("AutoExposure", value); }
        public static Int32 GetCU30CamFlipMode(ref Byte value) { return Get("FlipMode", ref value); }
        public static Int32 SetCU30CamFlipMode(Byte value) { return Set("FlipMode", value); }
        public static Int32 GetLEDCurrentState(ref Byte value) { return Get("LEDState", ref value); }
        public static Int32 SetLEDCurrentState(Byte value) { return Set("LEDState", value); }
        public static Int32 GetGameMode(ref Byte value) { return Get("GameMode", ref value); }
        public static Int32 SetGameMode(Byte value) { return Set("GameMode", value); }
    }
}
