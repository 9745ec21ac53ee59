/*
 * Wraps the camera SDK calls so WinForms TrackBar controls and enum values can drive camera image
 * settings. Each Get method that takes a TrackBar copies the SDK's minimum, maximum, step and
 * current value into that bar. The matching Set method reads the bar's position back, narrows it
 * to the SDK's integer width and sends it. Call the Get method first so the bar's range matches
 * the device before its value is sent back. The auto, flip, LED and game-mode methods pass single
 * bytes through enums. Results are compared with SUCCESS, and failures and most exceptions are
 * written to Trace rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CSharpApp {
    /// <summary>
    /// All members are constants, static methods or nested enums, so the helper is used without
    /// creating an instance and keeps no state between calls.
    /// </summary>
    internal class CameraHelper {
        /// <summary>
        /// SDK calls that return a status are compared with this value, and any other result is
        /// treated as failure.
        /// </summary>
        private const Int32 SUCCESS = 0;
        private const Int32 FAILURE = -1;

        // Exposure Time
        /// <summary>
        /// Set Exposure
        /// </summary>
        public static void SetExposure(TrackBar trackBar) {
            try {
                // The bar's int is cast without range checks, so it is only meaningful once
                // GetExposure has set the bar's Minimum and Maximum from the device.
                var exposure = (UInt32)trackBar.Value;
                // On a non-success result the failure is only logged, and the track bar keeps the
                // position the user moved it to even though the device did not take it.
                if (CSharpWrapperDll.CameraSDK.SetExposure(exposure) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetExposure success, value: " + exposure);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetExposure failed  ");
                }
            }
            catch (Exception ex) {
                // Only the message is logged and the exception is swallowed, so the caller gets no
                // sign that the exposure was not applied.
                Trace.WriteLine("CameraHelper.SetExposure Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// The underlying values 0 and 1 are sent as a single byte to both the auto-exposure and
        /// the auto-white-balance SDK calls.
        /// </summary>
        public enum Auto {
            Off = 0,
            On = 1
        }

        /// <summary>
        /// Set Exposure Auto
        /// </summary>
        public static void SetExposureAuto(Auto AutoState) {
            // Unlike SetExposure this has no try/catch, so an exception thrown by the SDK call
            // propagates to the caller.
            if (CSharpWrapperDll.CameraSDK.SetAutoExposure((byte)AutoState) == SUCCESS) {
                Trace.WriteLine("CameraHelper.SetExposureAuto success, value: " + AutoState);
            }
            else {
                Trace.WriteLine("CameraHelper.SetExposureAuto failed");
            }
        }
        /// <summary>
        /// Get Exposure Auto
        /// </summary>
        public static Auto GetExposureAuto() {
            // Initialised because a ref argument must be definitely assigned; the SDK fills it
            // only on the path that is then read.
            Byte value = 0;
            if (CSharpWrapperDll.CameraSDK.GetAutoExposure(ref value) == SUCCESS) {
                // The cast does not validate, so a byte other than 0 or 1 gives an Auto value
                // equal to neither On nor Off, and the trace shows the raw number.
                var state = (Auto)value;
                Trace.WriteLine("CameraHelper.GetExposureAuto success, value: " + state);
                return state;
            }
            else {
                Trace.WriteLine("CameraHelper.GetExposureAuto failed");
                // A failed read is reported as Off, so callers cannot tell a failure from auto
                // exposure being disabled.
                return Auto.Off;
            }
        }

        /// <summary>
        /// Get Exposure
        /// </summary>
        public static void GetExposure(TrackBar trackBar) {
            // All five locals receive output from the SDK through ref, and zero is only the
            // starting value that definite assignment requires.
            UInt32 pMin = 0;
            UInt32 pMax = 0;
            UInt32 pDefault = 0;
            UInt32 pValue = 0;
            UInt32 pStep = 0;

            try {
                // Minimum and Maximum are set before Value because TrackBar rejects a Value
                // outside its range. For example, min 1, max 5000 and value 312 gives a bar
                // spanning 1..5000 at 312. An out-of-range value throws into the catch and leaves
                // the range already updated.
                if (CSharpWrapperDll.CameraSDK.GetExposure(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    // UInt32 values above Int32.MaxValue would turn negative in the default
                    // unchecked cast; values within int range are copied unchanged.
                    trackBar.Minimum = (int)pMin;
                    trackBar.Maximum = (int)pMax;
                    // Using the device step for both small and large changes makes arrow keys and
                    // page clicks move the bar by the same amount.
                    trackBar.SmallChange = (int)pStep;
                    trackBar.LargeChange = (int)pStep;
                    trackBar.Value = (int)pValue;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetExposure failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetExposure Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Set Gain
        /// </summary>
        public static void SetGain(TrackBar trackBar) {
            try {
                // Gain is sent as one byte, so the bar's position must be 0..255. In an unchecked
                // cast a position of 300 would become 44.
                var gain = (Byte)trackBar.Value;
                if (CSharpWrapperDll.CameraSDK.SetGain(gain) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetGain success, value: " + gain);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetGain failed  ");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetGain Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Get Gain
        /// </summary>
        public static void GetGain(TrackBar trackBar) {
            // Gain limits are byte-wide, and assigning them to the bar's int properties below is
            // an implicit widening that needs no cast.
            Byte pMin = 0;
            Byte pMax = 0;
            Byte pDefault = 0;
            Byte pValue = 0;
            Byte pStep = 0;
            try {
                // Same order as GetExposure: range first, then step, then Value, so the SDK's
                // current value is accepted by the bar.
                if (CSharpWrapperDll.CameraSDK.GetGain(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    trackBar.Minimum = pMin;
                    trackBar.Maximum = pMax;
                    trackBar.SmallChange = pStep;
                    trackBar.LargeChange = pStep;
                    trackBar.Value = pValue;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetGain failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetGain Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Set White Balance
        /// </summary>
        public static void SetWhiteBalance(TrackBar trackBar) {
            try {
                // White balance is sent as an unsigned 16-bit value, so positions outside 0..65535
                // would wrap in the cast.
                var balance = (UInt16)trackBar.Value;
                if (CSharpWrapperDll.CameraSDK.SetWhiteBalance(balance) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetWhiteBalance success, value: " + balance);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetWhiteBalance failed  ");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetWhiteBalance Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Set White Balance Auto
        /// </summary>

        public static void SetWhiteBalanceAuto(Auto AutoState) {
            // No try/catch here, so exceptions from the SDK reach the caller, as in
            // SetExposureAuto.
            if (CSharpWrapperDll.CameraSDK.SetAutoWhiteBalance((byte)AutoState) == SUCCESS) {
                Trace.WriteLine("CameraHelper.SetWhiteBalanceAuto success, value: " + AutoState);
            }
            else {
                Trace.WriteLine("CameraHelper.SetWhiteBalanceAuto failed");
            }
        }
        /// <summary>
        /// Get White Balance Auto
        /// </summary>
        public static Auto GetWhiteBalanceAuto() {
            Byte value = 0;
            // Same handling as GetExposureAuto: the raw byte is cast without validation, and a
            // failed read falls back to Off.
            if (CSharpWrapperDll.CameraSDK.GetAutoWhiteBalance(ref value) == SUCCESS) {
                var state = (Auto)value;
                Trace.WriteLine("CameraHelper.GetWhiteBalanceAuto success, value: " + state);
                return state;
            }
            else {
                Trace.WriteLine("CameraHelper.GetWhiteBalanceAuto failed");
                return Auto.Off;
            }
        }
        /// <summary>
        /// Get White Balance
        /// </summary>
        public static void GetWhiteBalance(TrackBar trackBar) {
            // White balance limits are 16-bit unsigned values, matching the width SetWhiteBalance
            // sends back.
            UInt16 pMin = 0;
            UInt16 pMax = 0;
            UInt16 pDefault = 0;
            UInt16 pValue = 0;
            UInt16 pStep = 0;
            try {
                // Range is applied before Value so the bar accepts the current setting, and an
                // invalid combination throws into the catch below.
                if (CSharpWrapperDll.CameraSDK.GetWhiteBalance(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    trackBar.Minimum = pMin;
                    trackBar.Maximum = pMax;
                    trackBar.SmallChange = pStep;
                    trackBar.LargeChange = pStep;
                    trackBar.Value = pValue;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetWhiteBalance failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetWhiteBalance Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Set Gamma
        /// </summary>
        public static void SetGamma(TrackBar trackBar) {
            try {
                // Gamma uses the same 16-bit width that GetGamma reads, so a bar set up by
                // GetGamma always yields a value that fits.
                var gamma = (UInt16)trackBar.Value;
                if (CSharpWrapperDll.CameraSDK.SetGamma(gamma) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetGamma success, value: " + gamma);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetGamma failed  ");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetGamma Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Get Gamma
        /// </summary>
        public static void GetGamma(TrackBar trackBar) {
            UInt16 pMin = 0;
            UInt16 pMax = 0;
            UInt16 pDefault = 0;
            UInt16 pValue = 0;
            UInt16 pStep = 0;
            try {
                // Same min, max, step, value order as the other getters, with the device's default
                // value read but left unused.
                if (CSharpWrapperDll.CameraSDK.GetGamma(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    trackBar.Minimum = pMin;
                    trackBar.Maximum = pMax;
                    trackBar.SmallChange = pStep;
                    trackBar.LargeChange = pStep;
                    trackBar.Value = pValue;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetGamma failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetGamma Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Set Sharpness
        /// </summary>
        public static void SetSharpness(TrackBar trackBar) {
            try {
                // Sharpness is byte-wide, matching the Byte range that GetSharpness copies into
                // the bar.
                var sharpness = (Byte)trackBar.Value;
                if (CSharpWrapperDll.CameraSDK.SetSharpness(sharpness) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetSharpness success, value: " + sharpness);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetSharpness failed  ");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetSharpness Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Get Sharpness
        /// </summary>
        public static void GetSharpness(TrackBar trackBar) {
            Byte pMin = 0;
            Byte pMax = 0;
            Byte pDefault = 0;
            Byte pValue = 0;
            Byte pStep = 0;
            try {
                // The bar takes the device step for both change sizes, and Value is assigned last
                // so it lands inside the new range.
                if (CSharpWrapperDll.CameraSDK.GetSharpness(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    trackBar.Minimum = pMin;
                    trackBar.Maximum = pMax;
                    trackBar.SmallChange = pStep;
                    trackBar.LargeChange = pStep;
                    trackBar.Value = pValue;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetSharpness failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetSharpness Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Set Saturation
        /// </summary>
        public static void SetSaturation(TrackBar trackBar) {
            try {
                // Saturation is sent as one byte, within the range GetSaturation placed on the
                // bar.
                var saturation = (Byte)trackBar.Value;
                if (CSharpWrapperDll.CameraSDK.SetSaturation(saturation) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetSaturation success, value: " + saturation);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetSaturation failed  ");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetSaturation Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Get Saturation
        /// </summary>
        public static void GetSaturation(TrackBar trackBar) {
            Byte pMin = 0;
            Byte pMax = 0;
            Byte pDefault = 0;
            Byte pValue = 0;
            Byte pStep = 0;
            try {
                // Range, step and current value come from one SDK call and are applied in an order
                // that keeps Value valid.
                if (CSharpWrapperDll.CameraSDK.GetSaturation(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    trackBar.Minimum = pMin;
                    trackBar.Maximum = pMax;
                    trackBar.SmallChange = pStep;
                    trackBar.LargeChange = pStep;
                    trackBar.Value = pValue;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetSaturation failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetSaturation Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Set Contrast
        /// </summary>
        public static void SetContrast(TrackBar trackBar) {
            try {
                // Contrast is sent as one byte, so the bar needs the range from GetContrast to
                // stay within 0..255.
                var contrast = (Byte)trackBar.Value;
                if (CSharpWrapperDll.CameraSDK.SetContrast(contrast) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetContrast success, value: " + contrast);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetContrast failed  ");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetContrast Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Get Contrast
        /// </summary>
        public static void GetContrast(TrackBar trackBar) {
            Byte pMin = 0;
            Byte pMax = 0;
            Byte pDefault = 0;
            Byte pValue = 0;
            Byte pStep = 0;
            try {
                // Same setup sequence as the other byte-wide getters, so Value is set only after
                // the range holds it.
                if (CSharpWrapperDll.CameraSDK.GetContrast(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    trackBar.Minimum = pMin;
                    trackBar.Maximum = pMax;
                    trackBar.SmallChange = pStep;
                    trackBar.LargeChange = pStep;
                    trackBar.Value = pValue;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetContrast failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetContrast Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Set Brightness
        /// </summary>
        public static void SetBrightness(TrackBar trackBar) {
            try {
                // Adding 15 undoes the shift in GetBrightness. With a device range of 0..30, the
                // bar shows -15..15, and a bar position of 5 sends 20. The SDK's return code is
                // not checked, so only exceptions are logged.
                CSharpWrapperDll.CameraSDK.SetBrightness(trackBar.Value + 15);
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetBrightness Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Get Brightness
        /// </summary>
        public static void GetBrightness(TrackBar trackBar) {
            // Brightness limits come back as signed Int32, so they reach the bar without casts
            // apart from the 15 offset.
            Int32 pMin = 0;
            Int32 pMax = 0;
            Int32 pDefault = 0;
            Int32 pValue = 0;
            Int32 pStep = 0;
            try {
                if (CSharpWrapperDll.CameraSDK.GetBrightness(ref pMin, ref pMax, ref pDefault, ref pValue, ref pStep) == SUCCESS) {
                    // Every bar value is the device value minus 15; a device minimum of 0 becomes
                    // a bar minimum of -15.
                    trackBar.Minimum = pMin - 15;
                    trackBar.Maximum = pMax - 15;
                    // The step is fixed at 1 instead of using the device's pStep, so each key
                    // press moves one unit.
                    trackBar.SmallChange = 1;
                    trackBar.LargeChange = 1;
                    // The shifted value stays inside the shifted range whenever the device reports
                    // a value within its own limits.
                    trackBar.Value = pValue - 15;
                }
                else {
                    Trace.WriteLine("CameraHelper.GetBrightness failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetBrightness Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Stored as a byte and passed straight to the flip-mode SDK calls. BothFlip (3) equals
        /// HorizontalOnly (1) and VerticalOnly (2) combined bitwise.
        /// </summary>
        public enum FlipState : byte {
            NoFlip = 0,
            HorizontalOnly = 1,
            VerticalOnly = 2,
            BothFlip = 3
        }

        /// <summary>
        /// Get FlipState
        /// </summary>
        public static FlipState GetFlipState() {
            // Starts as NoFlip, so both a failed read and an exception return NoFlip.
            var fs = FlipState.NoFlip;
            try {
                Byte Value = 0;
                if (CSharpWrapperDll.CameraSDK.GetCU30CamFlipMode(ref Value) == SUCCESS) {
                    // The byte is cast without checking, so a device value above 3 yields an
                    // undefined FlipState.
                    fs = (FlipState)Value;
                    Trace.WriteLine("CameraHelper.GetFlipState success, State: " + fs);
                }
                else {
                    Trace.WriteLine("CameraHelper.GetFlipState failed  ");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetFlipState Exception: " + ex.Message);
            }
            return fs;
        }

        /// <summary>
        /// Set Flip State
        /// </summary>
        public static void SetFlipState(FlipState fs) {
            // No try/catch here, so exceptions from the SDK call propagate to the caller.
            if (CSharpWrapperDll.CameraSDK.SetCU30CamFlipMode((byte)fs) == SUCCESS) {
                Trace.WriteLine("CameraHelper.SetFlipState success, State: " + fs);
            }
            else {
                Trace.WriteLine("CameraHelper.SetFlipState failed  ");
            }
        }

        /// <summary>
        /// No member has the value 0, so a zero byte from the SDK maps to no named state.
        /// </summary>
        public enum LEDState {
            On = 0x1,
            Off = 0x2
        }

        /// <summary>
        /// Get LED State
        /// </summary>
        public static LEDState GetLedState() {
            // The SDK's return code is ignored. If the call fails without filling the byte, or
            // throws, the method returns (LEDState)0, which is neither On nor Off.
            Byte ledState = 0;
            try {
                CSharpWrapperDll.CameraSDK.GetLEDCurrentState(ref ledState);
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetLedState Exception: " + ex.Message);
            }
            return (LEDState)ledState;
        }

        /// <summary>
        /// Set LED State
        /// </summary>
        public static void SetLedState(LEDState ledState) {
            // On becomes 1 and Off becomes 2 in the byte sent to the device.
            var state = (Byte)ledState;
            try {
                // A non-success result is logged as failed, but the caller is not told.
                if (CSharpWrapperDll.CameraSDK.SetLEDCurrentState(state) == SUCCESS) {
                    Trace.WriteLine("CameraHelper.SetLedState State: " + ledState);
                }
                else {
                    Trace.WriteLine("CameraHelper.SetLedState Failed");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetLedState Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Byte-backed values 1..3 are passed directly to the SDK, and there is no member for 0.
        /// </summary>
        public enum GameMode : byte {
            LevelMode = 1,
            PulseMode = 2,
            DualMode = 3
        }

        /// <summary>
        /// Get Game Mode
        /// </summary>
        public static GameMode GetGameValue() {
            // As in GetLedState, the return code is ignored, so a failed or throwing call yields
            // (GameMode)0, which matches no named mode.
            Byte gm = 0; 
            try {
                CSharpWrapperDll.CameraSDK.GetGameMode(ref gm);
            }catch (Exception ex) {
                Trace.WriteLine("CameraHelper.GetGameValue Exception: " + ex.Message);
            }
            return (GameMode)gm; 
        }
        /// <summary>
        /// Set Game Mode
        /// </summary>
        public static void SetGameValue(GameMode gm) {
            var mode = (Byte)gm;
            try {
                // The mode is logged before the SDK call, and SetGameMode's return code is not
                // checked, so this line appears even if the device rejects the mode.
                Trace.WriteLine("CameraHelper.SetGameValue GameMode: " + gm);
                CSharpWrapperDll.CameraSDK.SetGameMode(mode);
            }
            catch (Exception ex) {
                Trace.WriteLine("CameraHelper.SetGameValue Exception: " + ex.Message);
            }
        }
    }
}
