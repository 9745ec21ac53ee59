using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CSharpApp;
using CSharpWrapperDll;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DormeVex.Tests {
    /// <summary>
    /// Drives MainForm, as Program starts it, against the stand-in camera: one test a job, then
    /// the rules those jobs rest on.
    /// </summary>
    public class MainFormTests : IDisposable {
        /// <summary>
        /// A fresh random folder, handed to the stub through STUB_CAMERA_DIR as the camera's
        /// physical side.
        /// </summary>
        private static readonly string CameraDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// The folder where still captures are expected to land.
        /// </summary>
        private static readonly string Desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Desktop")).FullName;
        /// <summary>
        /// Each slider name also gives its value label as "lbl", the name without its "tb" prefix,
        /// then "Value", so tbGain pairs with lblGainValue.
        /// </summary>
        private static readonly string[] Sliders = { "tbBrightness", "tbContrast", "tbSaturation", "tbSharpness", "tbGamma", "tbWhiteBalance", "tbGain", "tbExposure" };
        /// <summary>
        /// All 19 controls that are expected to be enabled with a camera and disabled without one:
        /// the eight sliders plus eleven buttons and boxes.
        /// </summary>
        private static readonly string[] Controls = Sliders.Concat(new[] { "rbLedOn", "rbLedOff", "rbGameControlLevel", "rbGameControlPulse", "rbGameControlDual",
            "chkHorizontal", "chkVertical", "chkExposureAuto", "chkWhiteBalanceAuto", "btnSave", "btnRestoreDefaults" }).ToArray();

        /// <summary>
        /// These match the signatures of CameraSDK's getters, so their method groups can be passed
        /// straight to Value.
        /// </summary>
        private delegate int GetRange<T>(ref T min, ref T max, ref T defaultValue, ref T value, ref T step);
        private delegate int GetByte(ref byte value);

        /// <summary>
        /// Collects all Trace output while the listener is registered, including the stub's
        /// "CameraSDK:" lines and the form's own messages that tests search for.
        /// </summary>
        private readonly StringWriter traces = new StringWriter();
        private readonly TraceListener listener;
        private MainForm form;

        static MainFormTests() {
            // This runs before the instance constructor first touches CameraSDK, which matters
            // because CameraSDK reads STUB_CAMERA_DIR only once, when its type is initialized.
            Environment.SetEnvironmentVariable("STUB_CAMERA_DIR", CameraDir);
            // Mono reads HOME once, as the process starts, so the Desktop folder is set through
            // its own variable, which Mono reads each time.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Desktop);
        }

        /// <summary>
        /// Each test starts with the camera plugged in, holding its defaults, with nothing saved.
        /// </summary>
        public MainFormTests() {
            // Removes any unplugged, settings or still file left by the previous test, so the
            // camera is plugged in and has no saved memory.
            foreach (var file in Directory.GetFiles(CameraDir)) {
                File.Delete(file);
            }
            // The stub's values live in static memory that outlives a test, so the camera is
            // opened just long enough to reset them and is closed again, leaving the form to open
            // it itself. The device pointer is non-zero because the unplugged file was just
            // deleted.
            int count = 0;
            var details = (DeviceDetails)Marshal.PtrToStructure(CameraSDK.GetAvailableDevices(ref count), typeof(DeviceDetails));
            CameraSDK.InitializeDevice(details.DevicePath);
            CameraSDK.RestoreDefault();
            CameraSDK.DeinitializeDevice();
            // Trace.Listeners is global, so Dispose must remove this listener, or later tests
            // would also write into this test's writer.
            listener = new TextWriterTraceListener(traces);
            Trace.Listeners.Add(listener);
        }

        public void Dispose() {
            if (form != null) {
                form.Close();
                form.Dispose();
            }
            Trace.Listeners.Remove(listener);
        }

        /// <summary>
        /// Show returns at once, so Pump keeps processing messages until the form's worker thread
        /// has ended.
        /// </summary>
        private void Start() {
            form = new MainForm();
            form.Show();
            Pump(Loaded);
        }

        /// <summary>
        /// The form's worker thread, which finds, opens and loads the camera, has finished.
        /// </summary>
        private bool Loaded() {
            // The private field is read by name: if it is renamed, GetField returns null and this
            // line throws.
            var worker = typeof(MainForm).GetField("backgroundThread", BindingFlags.NonPublic | BindingFlags.Instance);
            return !((Thread)worker.GetValue(form)).IsAlive;
        }

        /// <summary>
        /// Polls every 10 ms while draining this thread's message queue, since WinForms timers and
        /// calls marshalled to the form run only then; the test fails after 10 seconds.
        /// </summary>
        private static void Pump(Func<bool> done) {
            var watch = Stopwatch.StartNew();
            while (!done()) {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private T Find<T>(string name) where T : Control {
            // Searches nested containers too, and Single fails the test unless exactly one control
            // has that name.
            return (T)form.Controls.Find(name, true).Single();
        }

        private string Status {
            get { return Find<Label>("lblDeviceStatus").Text; }
        }

        private static long Value<T>(GetRange<T> get) {
            T min = default(T), max = default(T), defaultValue = default(T), value = default(T), step = default(T);
            // Asserts that the getter returned 0, the stub's success code, then widens the value
            // through Convert so every width from byte to uint compares as a long.
            Assert.Equal(0, get(ref min, ref max, ref defaultValue, ref value, ref step));
            return Convert.ToInt64(value);
        }

        private static byte Value(GetByte get) {
            byte value = 0;
            Assert.Equal(0, get(ref value));
            return value;
        }

        /// <summary>
        /// The camera's value behind each slider, as the driver holds it.
        /// </summary>
        private static long Camera(string slider) {
            // Any name not listed, tbExposure included, reads the exposure.
            switch (slider) {
                case "tbBrightness": return Value<Int32>(CameraSDK.GetBrightness);
                case "tbContrast": return Value<Byte>(CameraSDK.GetContrast);
                case "tbSaturation": return Value<Byte>(CameraSDK.GetSaturation);
                case "tbSharpness": return Value<Byte>(CameraSDK.GetSharpness);
                case "tbGamma": return Value<UInt16>(CameraSDK.GetGamma);
                case "tbWhiteBalance": return Value<UInt16>(CameraSDK.GetWhiteBalance);
                case "tbGain": return Value<Byte>(CameraSDK.GetGain);
                default: return Value<UInt32>(CameraSDK.GetExposure);
            }
        }

        /// <summary>
        /// A user's click: a box toggles, a radio button is selected, a button acts.
        /// </summary>
        private void Click(string name) {
            // Invokes the protected OnClick that all controls share, which raises Click and, with
            // AutoCheck, toggles a check box or selects a radio button, giving one path for all
            // three kinds; DoEvents then handles what the click queued.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Control>(name), new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks the button, then answers each message box it opens with the next of the given
        /// buttons, as a user would. Returns the caption and text of each box.
        /// </summary>
        private List<string> ClickAndAnswer(string name, params string[] answers) {
            var seen = new List<string>();
            var answer = new Queue<string>(answers);
            // A message box runs its own modal loop inside Click, so this timer is what acts while
            // Click is blocked; it is disposed once Click returns after the last box.
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 }) {
                timer.Tick += (sender, e) => {
                    // This works only where the message box is a managed Form listed in
                    // Application.OpenForms.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                    // Ticks before a box opens, or after all answers are used, do nothing.
                    if (box == null || answer.Count == 0) {
                        return;
                    }
                    // The box's non-empty private string fields carry its message, so an entry
                    // reads as the caption, a colon, then those strings, for example "Success!:
                    // Settings saved".
                    var strings = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)).Where(v => !string.IsNullOrEmpty((string)v));
                    seen.Add(box.Text + ": " + string.Join(" ", strings));
                    var text = answer.Dequeue();
                    // Single fails the test if no button, or more than one, carries the answer's
                    // text.
                    box.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
                };
                timer.Start();
                Click(name);
            }
            return seen;
        }

        /// <summary>
        /// Unplugs the camera, runs the action while it is out, and plugs it in again.
        /// </summary>
        private void Replug(Action whileUnplugged) {
            // The unplugged file makes the stub's watcher report removal on its next tick, and a
            // disabled Save button is the sign that the form has handled it.
            File.WriteAllText(Path.Combine(CameraDir, "unplugged"), "");
            Pump(() => !Find<Control>("btnSave").Enabled);
            whileUnplugged();
            File.Delete(Path.Combine(CameraDir, "unplugged"));
            // Save must come back first, because Loaded alone would pass at once: the worker from
            // the earlier connection has already ended.
            Pump(() => Find<Control>("btnSave").Enabled);
            Pump(Loaded);
        }

        [Fact]
        public void StartsShowingTheCamerasStateWithControlsEnabled() {
            Start();
            // The firmware text joins the stub's four version numbers with dots.
            Assert.Equal("Camera preview", Status);
            Assert.Equal("1.4.2.178", Find<TextBox>("txtFirmware").Text);
            Assert.Equal("SC0042-77310", Find<TextBox>("txtSerialNumber").Text);
            Assert.All(Controls, name => Assert.True(Find<Control>(name).Enabled, name));
            foreach (var name in Sliders) {
                // Brightness is shown on a slider from -15 to 15 over the camera's 0 to 30, so the
                // camera default 15 sits at slider 0; the other sliders use the camera's own
                // numbers.
                var offset = name == "tbBrightness" ? 15 : 0;
                Assert.Equal(Camera(name) - offset, Find<TrackBar>(name).Value);
                Assert.Equal(Find<TrackBar>(name).Value.ToString(), Find<Label>("lbl" + name.Substring(2) + "Value").Text);
            }
            Assert.Equal(-15, Find<TrackBar>("tbBrightness").Minimum);
            Assert.Equal(15, Find<TrackBar>("tbBrightness").Maximum);
            // The camera defaults LEDState 1, GameMode 1, FlipMode 0 and both auto modes 0 map to
            // these states.
            Assert.True(Find<RadioButton>("rbLedOn").Checked);
            Assert.True(Find<RadioButton>("rbGameControlLevel").Checked);
            Assert.False(Find<CheckBox>("chkHorizontal").Checked || Find<CheckBox>("chkVertical").Checked);
            Assert.False(Find<CheckBox>("chkExposureAuto").Checked || Find<CheckBox>("chkWhiteBalanceAuto").Checked);
        }

        [Fact]
        public void StartsWithoutCameraShowingNoCameraWithControlsDisabled() {
            // Unplugged before the form starts, so it never finds a device.
            File.WriteAllText(Path.Combine(CameraDir, "unplugged"), "");
            Start();
            Assert.Equal("No camera connected!", Status);
            Assert.All(Controls, name => Assert.False(Find<Control>(name).Enabled, name));
            Assert.Equal("", Find<TextBox>("txtFirmware").Text);
            Assert.Equal("", Find<TextBox>("txtSerialNumber").Text);
        }

        [Fact]
        public void LedLightOnAndOffSetTheCamerasLed() {
            Start();
            // LED off is 2 and on is 1, the stub's whole LEDState range.
            Click("rbLedOff");
            Assert.Equal(2, Value(CameraSDK.GetLEDCurrentState));
            Click("rbLedOn");
            Assert.Equal(1, Value(CameraSDK.GetLEDCurrentState));
        }

        [Fact]
        public void ButtonModeSetsTheCamerasGameMode() {
            Start();
            Click("rbGameControlPulse");
            Assert.Equal(2, Value(CameraSDK.GetGameMode));
            Click("rbGameControlDual");
            Assert.Equal(3, Value(CameraSDK.GetGameMode));
            Click("rbGameControlLevel");
            Assert.Equal(1, Value(CameraSDK.GetGameMode));
        }

        [Fact]
        public void FlipBoxesSetTheCamerasFlipMode() {
            Start();
            // FlipMode acts as two bits, horizontal 1 and vertical 2: vertical alone gives 2, both
            // give 3, horizontal alone gives 1 and neither gives 0.
            Click("chkVertical");
            Assert.Equal(2, Value(CameraSDK.GetCU30CamFlipMode));
            Click("chkHorizontal");
            Assert.Equal(3, Value(CameraSDK.GetCU30CamFlipMode));
            Click("chkVertical");
            Assert.Equal(1, Value(CameraSDK.GetCU30CamFlipMode));
            Click("chkHorizontal");
            Assert.Equal(0, Value(CameraSDK.GetCU30CamFlipMode));
        }

        [Fact]
        public void MovedSliderReachesTheCameraAndItsLabel() {
            Start();
            foreach (var name in Sliders) {
                var slider = Find<TrackBar>(name);
                // Setting Value raises ValueChanged at once, so the camera is checked without
                // pumping; Maximum - 1 stays inside every slider's range.
                slider.Value = slider.Maximum - 1;
                Assert.Equal(slider.Value + (name == "tbBrightness" ? 15 : 0), Camera(name));
                Assert.Equal(slider.Value.ToString(), Find<Label>("lbl" + name.Substring(2) + "Value").Text);
            }
            // The brightness slider's maximum 15 minus 1 is 14, and adding the offset 15 reaches
            // the camera as 29.
            Assert.Equal(29, Camera("tbBrightness"));
        }

        [Fact]
        public void AutoBoxesSetTheCamerasAutoModesAndLockTheirSliders() {
            Start();
            // Turning an auto mode on sends 1 and disables its manual slider, and turning it off
            // sends 0 and enables it again.
            Click("chkWhiteBalanceAuto");
            Click("chkExposureAuto");
            Assert.Equal(1, Value(CameraSDK.GetAutoWhiteBalance));
            Assert.Equal(1, Value(CameraSDK.GetAutoExposure));
            Assert.False(Find<Control>("tbWhiteBalance").Enabled);
            Assert.False(Find<Control>("tbExposure").Enabled);
            Click("chkWhiteBalanceAuto");
            Click("chkExposureAuto");
            Assert.Equal(0, Value(CameraSDK.GetAutoWhiteBalance));
            Assert.Equal(0, Value(CameraSDK.GetAutoExposure));
            Assert.True(Find<Control>("tbWhiteBalance").Enabled);
            Assert.True(Find<Control>("tbExposure").Enabled);
        }

        [Fact]
        public void SaveSettingsKeepsTheValuesAcrossAReplug() {
            Start();
            Find<TrackBar>("tbGain").Value = 40;
            Click("rbLedOff");
            Assert.Equal(new[] { "Success!: Settings saved" }, ClickAndAnswer("btnSave", "OK"));
            // This change comes after saving, so it is lost: on arrival the stub resets to
            // defaults and reads back only the saved file, giving 40, not 41.
            Find<TrackBar>("tbGain").Value = 41;
            Replug(() => { });
            Assert.Equal(40, Camera("tbGain"));
            Assert.Equal(40, Find<TrackBar>("tbGain").Value);
            Assert.True(Find<RadioButton>("rbLedOff").Checked);
        }

        [Fact]
        public void RestoreDefaultsAsksThenSetsAndSavesTheDefaults() {
            Start();
            Find<TrackBar>("tbGain").Value = 40;
            // Cancel at the confirmation leaves both the camera and the folder as they were.
            ClickAndAnswer("btnRestoreDefaults", "Cancel");
            Assert.Equal(40, Camera("tbGain"));
            Assert.False(File.Exists(Path.Combine(CameraDir, "settings")));
            // The first OK confirms, and the second answers the box whose text is checked next.
            var seen = ClickAndAnswer("btnRestoreDefaults", "OK", "OK");
            Assert.Contains("Factory defaults have been restored.", seen[1]);
            Assert.Equal(16, Camera("tbGain"));
            Assert.Equal(16, Find<TrackBar>("tbGain").Value);
            // The stub's RestoreDefault writes no file, so a Gain=16 line shows that the form also
            // saved after restoring.
            Assert.Contains("Gain=16", File.ReadAllLines(Path.Combine(CameraDir, "settings")));
        }

        /// <summary>
        /// Minimized rather than maximized: Mono on 64-bit X reads a maximized window's state back
        /// as Normal, so only a minimize reaches the form as a change of window state.
        /// </summary>
        [Fact]
        public void WindowStateChangeStopsAndStartsThePreview() {
            Start();
            // Drops the start-up trace, so only the preview calls caused by minimizing are
            // counted.
            traces.GetStringBuilder().Clear();
            form.WindowState = FormWindowState.Minimized;
            Pump(() => traces.ToString().Contains("StartPreview passed"));
            // Stop must come before Start, each exactly once.
            Assert.Equal(new[] { "StopPreview passed", "StartPreview passed" }, Lines("Preview passed"));
        }

        [Fact]
        public void ClosingStopsThePreviewClosesTheDeviceAndTheFolderWatch() {
            Start();
            form.Close();
            // The trace is checked without pumping, so Close must stop the preview synchronously.
            Assert.Contains("StopPreview passed", traces.ToString());
            Byte unused = 0;
            // The camera is still plugged in, so -2, the stub's code for no open device, shows
            // that the form closed the device.
            Assert.Equal(-2, CameraSDK.GetGain(ref unused, ref unused, ref unused, ref unused, ref unused));
            // A running watcher would take this file within one 100 ms tick, so finding it after
            // 300 ms of pumping shows that the folder watch was stopped.
            File.WriteAllBytes(Path.Combine(CameraDir, "still"), new byte[0]);
            var watch = Stopwatch.StartNew();
            Pump(() => watch.ElapsedMilliseconds > 300);
            Assert.True(File.Exists(Path.Combine(CameraDir, "still")));

            // Closed while its worker thread is still connecting: the worker's failed calls to
            // the gone window are caught, not left to end the program.
            form = new MainForm();
            form.Show();
            form.Close();
            Pump(Loaded);
            Assert.Contains("BackgroundTasks exception", traces.ToString());
        }

        [Fact]
        public void CameraReplugDisablesThenEnablesAndReloadsTheControls() {
            Start();
            Replug(() => {
                Assert.Equal("No camera connected!", Status);
                Assert.All(Controls, name => Assert.False(Find<Control>(name).Enabled, name));
                Assert.Equal("", Find<TextBox>("txtFirmware").Text);
                // Written while the camera is unplugged, so the stub loads Gain 33 on arrival; a
                // slider and label showing 33 prove the form rereads the camera after
                // reconnecting.
                File.WriteAllText(Path.Combine(CameraDir, "settings"), "Gain=33");
            });
            Assert.All(Controls, name => Assert.True(Find<Control>(name).Enabled, name));
            Assert.Equal("1.4.2.178", Find<TextBox>("txtFirmware").Text);
            Assert.Equal(33, Find<TrackBar>("tbGain").Value);
            Assert.Equal("33", Find<Label>("lblGainValue").Text);
        }

        /// <summary>
        /// Moves a frame into the camera's folder, as its button does, and waits for the form.
        /// </summary>
        private string[] Press(byte[] frame, Func<bool> done) {
            // The frame is written under another name and then moved, so the watcher never reads a
            // half-written still file.
            File.WriteAllBytes(Path.Combine(CameraDir, "frame"), frame);
            File.Move(Path.Combine(CameraDir, "frame"), Path.Combine(CameraDir, "still"));
            // The still file's disappearance shows the watcher took it, and done then waits for
            // the form's own result.
            Pump(() => !File.Exists(Path.Combine(CameraDir, "still")) && done());
            return Directory.GetFiles(Desktop);
        }

        private static byte Clamp(float value) {
            // Limits the value to 0 to 255 before the cast, so 300 gives 255 and -20 gives 0, and
            // the cast drops any fraction.
            return (byte)Math.Min(255, Math.Max(0, value));
        }

        [Fact]
        public void StillCaptureIsSavedToTheDesktopOrReportedFailed() {
            Start();
            // A raw 4:2:2 frame: each four bytes are two pixels, chroma, luma, chroma, luma.
            var raw = new byte[640 * 480 * 2];
            for (int i = 0; i < raw.Length; i++) {
                // Multiplying by the odd number 37 runs the bytes through all of 0 to 255, so
                // neighbouring pixels differ.
                raw[i] = (byte)(i * 37 % 256);
            }
            var saved = Press(raw, () => Directory.GetFiles(Desktop).Length == 1).Single();
            // The name must be a timestamp: eight digits, a T, then six digits.
            Assert.Matches(@"^\d{8}T\d{6}\.bmp$", Path.GetFileName(saved));
            using (var bitmap = new Bitmap(saved)) {
                Assert.Equal(new Size(640, 480), bitmap.Size);
                for (int pixel = 0; pixel < 640 * 480; pixel++) {
                    // Pixels pair up over four bytes: pixel 5 uses group 8 with its luma at 8 + 1
                    // + 2 = 11, while pixel 4 takes its luma from 9.
                    int group = pixel / 2 * 4;
                    // The first chroma byte drives red and the second drives blue. For pixel 0,
                    // bytes 0, 37 and 74 give c1 -128, c2 -54 and y about 24.4, so red and blue
                    // clamp to 0 and green, about 149.6, is truncated to 149.
                    float c1 = raw[group] - 128, c2 = raw[group + 2] - 128, y = 1.164f * (raw[group + 1 + pixel % 2 * 2] - 16);
                    var expected = Color.FromArgb(Clamp(y + 1.596f * c1), Clamp(y - 0.813f * c1 - 0.391f * c2), Clamp(y + 2.018f * c2));
                    Assert.Equal(expected, bitmap.GetPixel(pixel % 640, pixel / 640));
                }
            }

            // A blank 32 by 24 JPEG takes the encoded-frame path, and the form must keep it as a
            // .jpg that decodes to the same size.
            var encoded = new MemoryStream();
            using (var picture = new Bitmap(32, 24)) {
                picture.Save(encoded, ImageFormat.Jpeg);
            }
            var jpeg = Press(encoded.ToArray(), () => Directory.GetFiles(Desktop).Length == 2).Single(f => f != saved);
            Assert.EndsWith(".jpg", jpeg);
            using (var picture = Image.FromFile(jpeg)) {
                Assert.Equal(new Size(32, 24), picture.Size);
            }

            // An empty frame must give the failure status and add no file to the two already
            // saved.
            Assert.Equal(2, Press(new byte[0], () => Status == "Still Capture Failed").Length);
        }

        /// <summary>
        /// The form shows an unnamed game mode as Level and an LED that is not on as Off, sending
        /// what changed back to the camera; it splits the flip mode over its boxes, and an auto mode locks its slider.
        /// </summary>
        [Fact]
        public void LoadingMapsTheCamerasStateOntoTheControls() {
            Start();
            // GameMode 0 and LEDState 0 lie outside the stub's ranges, but its file loading does
            // not check them, which is how such values reach the form.
            Replug(() => File.WriteAllLines(Path.Combine(CameraDir, "settings"),
                new[] { "GameMode=0", "LEDState=0", "FlipMode=2", "AutoWhiteBalance=1", "AutoExposure=1", "Brightness=3" }));
            Assert.True(Find<RadioButton>("rbGameControlLevel").Checked);
            Assert.True(Find<RadioButton>("rbLedOff").Checked);
            Assert.Equal(2, Value(CameraSDK.GetLEDCurrentState));
            Assert.True(Find<CheckBox>("chkVertical").Checked);
            Assert.False(Find<CheckBox>("chkHorizontal").Checked);
            Assert.Equal(2, Value(CameraSDK.GetCU30CamFlipMode));
            Assert.True(Find<CheckBox>("chkWhiteBalanceAuto").Checked && Find<CheckBox>("chkExposureAuto").Checked);
            Assert.False(Find<Control>("tbWhiteBalance").Enabled || Find<Control>("tbExposure").Enabled);
            Assert.True(Find<Control>("tbGain").Enabled);
            // The camera's Brightness 3 shows on the slider as 3 - 15 = -12, and it is not written
            // back, so the camera keeps 3.
            Assert.Equal(-12, Find<TrackBar>("tbBrightness").Value);
            Assert.Equal(3, Camera("tbBrightness"));
        }

        /// <summary>
        /// The camera is gone before the form hears of it: it refuses every change with
        /// ERROR_DEVICE_NOT_INITIALIZED and the form reports what it could not do.
        /// </summary>
        [Fact]
        public void ChangesToACameraThatIsGoneAreRefusedAndReported() {
            Start();
            // No pumping follows, so the form has not yet heard of the removal when the slider
            // moves, and the stub refuses the call because the camera is unplugged.
            File.WriteAllText(Path.Combine(CameraDir, "unplugged"), "");
            Find<TrackBar>("tbGain").Value = 40;
            Assert.Contains("CameraHelper.SetGain failed", traces.ToString());
            // The label follows the slider even though the camera refused the value.
            Assert.Equal("40", Find<Label>("lblGainValue").Text);
            Assert.Contains("unable to save settings", ClickAndAnswer("btnSave", "OK").Single());
            Assert.Contains("Unable to restore factory defaults.", ClickAndAnswer("btnRestoreDefaults", "OK", "OK")[1]);
            Replug(() => { });
            // After the replug the camera holds its default 16: the refused 40 never reached it
            // and nothing was saved.
            Assert.Equal(16, Camera("tbGain"));
        }

        private string[] Lines(string part) {
            // Splits on newlines and trims each line, so a trailing carriage return does not break
            // comparisons.
            return traces.ToString().Split('\n').Where(l => l.Contains(part)).Select(l => l.Trim()).ToArray();
        }
    }
}
