/*
 * Windows Forms front end for a camera driven through CameraSDK and CameraHelper. The constructor
 * builds the controls and starts a background thread that finds the first listed device, opens it,
 * starts the preview, reads firmware and serial number, enables the controls and finally copies
 * the camera's settings into them on the UI thread. MainForm_Shown registers the device-status and
 * still-frame callbacks with the SDK and hands it the picture box handle for rendering. Each
 * control's change handler writes one setting back to the camera, and GrabFrame writes still
 * captures to the desktop. Closing stops the preview, releases the device and shuts down the SDK,
 * in that order.
 */
namespace CSharpApp {
    using System;
    using System.IO;
    using System.Drawing;
    using System.ComponentModel;
    using System.Drawing.Imaging;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Threading;
    using CSharpWrapperDll;


    /// <summary>
    /// CSharp Demo Application UI
    /// </summary>
    public class MainForm : Form {
        /// <summary>
        /// Return codes from CameraSDK calls are compared against these two values; any other
        /// non-zero code is treated as a general failure and only traced.
        /// </summary>
        private const int SUCCESS = 0;
        private const int ERROR_DEVICE_NOT_INITIALIZED = -2;

        /// <summary>
        /// The delegates handed to the native InitializeDShow are kept in fields, so they stay
        /// reachable for as long as the form exists and native code can still call them.
        /// </summary>
        private FuncptrGetStillFrameCB g_fpGetFrame;
        private FuncptrDeviceStatusCB g_fpDeviceStatus;

        /// <summary>
        /// Set only in DeviceInitialize when InitializeDevice returns a non-zero handle. Cleared by
        /// a successful DeviceDeinitialize and by the DeviceRemoved and NoDevice callbacks.
        /// StartStreaming and DeviceInitialize both check it first. It is read and written from the
        /// background thread and from callbacks as well as from the UI thread.
        /// </summary>
        private bool g_bIsDeviceInitialized = false;

        /// <summary>
        /// Still-pin size filled in by StartStreaming. GrabFrame uses it to size the bitmap and to
        /// decide whether a buffer is raw. Until a successful query these stay 0, so the expected
        /// raw size is 0 and every non-empty buffer takes the JPEG path.
        /// </summary>
        private int g_iCurStillWidth = 0;
        private int g_iCurStillHeight = 0;
        /// <summary>
        /// Recomputed by GrabFrame on every capture as width × height × 2.
        /// </summary>
        private int g_iStillImageSize = 0;
        /// <summary>
        /// Video-pin width, height and frame rate, recorded by StartStreaming after the preview
        /// starts.
        /// </summary>
        private double g_iCurVideoWidth = 0;
        private double g_iCurVideoHeight = 0;
        private double g_iCurFPS = 0;

        /// <summary>
        /// Copy of the first entry returned by DeviceEnumeration. Its DevicePath is what
        /// BackgroundTasks passes to DeviceInitialize.
        /// </summary>
        private DeviceDetails g_DeviceDetails;

        /// <summary>
        /// Last WindowState seen. MainForm_Resize compares against it so that the preview is
        /// restarted only when the window state changes, not on every size change.
        /// </summary>
        private FormWindowState FormState;
        /// <summary>
        /// Replaced by a new thread each time the SDK reports DeviceArrived, so only the most
        /// recent start is referenced.
        /// </summary>
        private Thread backgroundThread;

        /// <summary>
        /// Container disposed in Dispose; nothing in InitializeComponent adds to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbPreview;
        private System.Windows.Forms.Label lblDeviceStatus;
        private System.Windows.Forms.Button btnRestoreDefaults;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox gbOtherOptions;
        private System.Windows.Forms.CheckBox chkExposureAuto;
        private System.Windows.Forms.CheckBox chkWhiteBalanceAuto;
        private System.Windows.Forms.Label lblExposureValue;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TrackBar tbExposure;
        private System.Windows.Forms.Label lblGainValue;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TrackBar tbGain;
        private System.Windows.Forms.Label lblWhiteBalanceValue;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TrackBar tbWhiteBalance;
        private System.Windows.Forms.Label lblGammaValue;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TrackBar tbGamma;
        private System.Windows.Forms.Label lblSharpnessValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TrackBar tbSharpness;
        private System.Windows.Forms.Label lblSaturationValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar tbSaturation;
        private System.Windows.Forms.Label lblContrastValue;
        private System.Windows.Forms.Label lblBrightnessValue;
        private System.Windows.Forms.Label lblContrast;
        private System.Windows.Forms.TrackBar tbContrast;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar tbBrightness;
        private System.Windows.Forms.GroupBox gbButtonMode;
        private System.Windows.Forms.RadioButton rbGameControlDual;
        private System.Windows.Forms.RadioButton rbGameControlPulse;
        private System.Windows.Forms.RadioButton rbGameControlLevel;
        private System.Windows.Forms.GroupBox gbFlip;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbLedOff;
        private System.Windows.Forms.RadioButton rbLedOn;
        private System.Windows.Forms.CheckBox chkHorizontal;
        private System.Windows.Forms.CheckBox chkVertical;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.TextBox txtFirmware;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MainForm() {
            // Failures while building the form are only traced, so the background thread below is
            // still started.
            try {
                InitializeComponent();

                // Captures the starting window state as the baseline for MainForm_Resize.
                FormState = WindowState;
                FormClosing += MainForm_FormClosing;
            } catch (Exception ex) {
                Trace.WriteLine("MainForm Constructor exception : " + ex.Message);
            }

            // Started at the end of the constructor, before the form is shown. The sleeps at the
            // top of BackgroundTasks are the only delay before its first Invoke.
            backgroundThread = new Thread(BackgroundTasks);
            backgroundThread.Start();
        }

        /// <summary>
        /// Runs off the UI thread. UpdateStatusLabel uses Invoke, which throws if the form's handle
        /// doesn't exist yet; that exception is caught and traced inside UpdateStatusLabel. Any
        /// other exception, such as an enumeration failure or an Invoke after the form has closed,
        /// is traced here, since nothing else on this thread would catch it.
        /// </summary>
        private void BackgroundTasks() {
            try {
                Thread.Sleep(10);

                // The first Invoke into the form happens here, through UpdateStatusLabel.
                UpdateStatusLabel(true, "Connecting...");

                Thread.Sleep(100);
                // DeviceEnumeration rethrows its exceptions, and those land in the catch below.
                if (!DeviceEnumeration()) {
                    UpdateStatusLabel(false, "No camera connected!");
                    // Disable UI controls if no device is connected
                    this.Invoke(new MethodInvoker(ControlsDisable));
                    // Stops without opening anything. A later DeviceArrived callback starts a
                    // fresh BackgroundTasks.
                    return;
                }

                // On success DeviceInitialize starts the preview and enables the controls itself.
                // Only the settings read is left for this method.
                DeviceInitialize(g_DeviceDetails.DevicePath);
                // The camera state is read on the UI thread because GetCurrentCameraState sets
                // control values, and only from a device that opened.
                if (g_bIsDeviceInitialized) {
                    this.Invoke(new MethodInvoker(() => {
                        GetCurrentCameraState();
                    }));
                }
            } catch (Exception ex) {
                Trace.WriteLine("BackgroundTasks exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Enable controls if device is initialized
        /// </summary>
        private void ControlsEnable() {
            // Always run on the UI thread through Invoke from DeviceInitialize.
            rbLedOff.Enabled = true;
            rbLedOn.Enabled = true;
            rbGameControlDual.Enabled = true;
            rbGameControlLevel.Enabled = true;
            rbGameControlPulse.Enabled = true;
            chkHorizontal.Enabled = true;
            chkVertical.Enabled = true;
            tbBrightness.Enabled = true;
            tbContrast.Enabled = true;

            // The exposure slider stays disabled while auto exposure is checked, which is the same
            // rule chkExposureAuto_CheckedChanged applies.
            if (!chkExposureAuto.Checked) {
                tbExposure.Enabled = true;
            }

            tbGain.Enabled = true;
            tbGamma.Enabled = true;
            tbSaturation.Enabled = true;
            tbSharpness.Enabled = true;

            // Same rule for the white balance slider and its Auto box.
            if (!chkWhiteBalanceAuto.Checked) {
                tbWhiteBalance.Enabled = true;
            }

            chkExposureAuto.Enabled = true;
            chkWhiteBalanceAuto.Enabled = true;

            btnSave.Enabled = true;
            btnRestoreDefaults.Enabled = true;
        }

        /// <summary>
        /// Disable controls if device is not connected
        /// </summary>
        private void ControlsDisable() {
            // Reached through Invoke from BackgroundTasks, and called directly from the
            // DeviceRemoved and NoDevice branches of DeviceStateChanged.
            rbLedOff.Enabled = false;
            rbLedOn.Enabled = false;
            rbGameControlDual.Enabled = false;
            rbGameControlLevel.Enabled = false;
            rbGameControlPulse.Enabled = false;
            chkHorizontal.Enabled = false;
            chkVertical.Enabled = false;
            tbBrightness.Enabled = false;
            tbContrast.Enabled = false;
            tbExposure.Enabled = false;
            tbGain.Enabled = false;
            tbGamma.Enabled = false;
            tbSaturation.Enabled = false;
            tbSharpness.Enabled = false;
            tbWhiteBalance.Enabled = false;
            chkExposureAuto.Enabled = false;
            chkWhiteBalanceAuto.Enabled = false;
            btnSave.Enabled = false;
            btnRestoreDefaults.Enabled = false;
            // Clears the text that GetFirmwareAndSerial wrote, so no details of a missing device
            // stay on screen.
            txtFirmware.Text = "";
            txtSerialNumber.Text = "";
        }

        /// <summary>
        /// Reads every setting from the camera into the controls. It runs on the UI thread, either
        /// through Invoke from BackgroundTasks or from btnRestoreDefaults_Click. Setting Checked
        /// raises CheckedChanged when the value changes, so the handlers below send the value just
        /// read back to the camera.
        /// </summary>
        private void GetCurrentCameraState() {
            // Get the button (GameControl property in SDK) state
            CameraHelper.GameMode currentValue = CameraHelper.GetGameValue();
            // Any mode other than Dual or Pulse is shown as Level.
            if (currentValue == CameraHelper.GameMode.DualMode) {
                rbGameControlDual.Checked = true;
            } else if (currentValue == CameraHelper.GameMode.PulseMode) {
                rbGameControlPulse.Checked = true;
            } else {
                rbGameControlLevel.Checked = true;
            }

            // Get the LED light state
            if (CameraHelper.GetLedState() == CameraHelper.LEDState.On) {
                rbLedOn.Checked = true;
            } else {
                rbLedOff.Checked = true;
            }

            // Get the flip state
            CameraHelper.FlipState flipValue = CameraHelper.GetFlipState();
            // The four flip states are split across two check boxes. BothFlip checks both boxes
            // and NoFlip clears both. Both boxes share chkFlip_CheckedChanged.
            if (flipValue == CameraHelper.FlipState.HorizontalOnly ||
                flipValue == CameraHelper.FlipState.BothFlip) {
                chkHorizontal.Checked = true;
            } else {
                chkHorizontal.Checked = false;
            }
            if (flipValue == CameraHelper.FlipState.VerticalOnly ||
                flipValue == CameraHelper.FlipState.BothFlip) {
                chkVertical.Checked = true;
            } else {
                chkVertical.Checked = false;
            }

            // Set sliders for picture options (Brightness, contrast, saturation, etc.)
            CameraHelper.GetBrightness(tbBrightness);
            CameraHelper.GetContrast(tbContrast);
            CameraHelper.GetSaturation(tbSaturation);
            CameraHelper.GetSharpness(tbSharpness);
            CameraHelper.GetGamma(tbGamma);
            CameraHelper.GetWhiteBalance(tbWhiteBalance);
            // Checking the Auto box here raises chkWhiteBalanceAuto_CheckedChanged, which disables
            // the slider and writes the auto mode back.
            if (CameraHelper.GetWhiteBalanceAuto() == CameraHelper.Auto.On) {
                chkWhiteBalanceAuto.Checked = true;
            } else {
                chkWhiteBalanceAuto.Checked = false;
            }
            CameraHelper.GetGain(tbGain);
            CameraHelper.GetExposure(tbExposure);
            if (CameraHelper.GetExposureAuto() == CameraHelper.Auto.On) {
                chkExposureAuto.Checked = true;
            } else {
                chkExposureAuto.Checked = false;
            }

            // The labels are set explicitly because the ValueChanged handlers that also update
            // them run only when a value actually changes.
            lblBrightnessValue.Text = tbBrightness.Value.ToString();
            lblContrastValue.Text = tbContrast.Value.ToString();
            lblSaturationValue.Text = tbSaturation.Value.ToString();
            lblSharpnessValue.Text = tbSharpness.Value.ToString();
            lblGammaValue.Text = tbGamma.Value.ToString();
            lblWhiteBalanceValue.Text = tbWhiteBalance.Value.ToString();
            lblGainValue.Text = tbGain.Value.ToString();
            lblExposureValue.Text = tbExposure.Value.ToString();

            return;
        }

        /// <summary>
        /// Runs when the form is first shown. The callbacks are stored in fields before being
        /// passed, and pbPreview's window handle tells the SDK where to draw the preview.
        /// </summary>
        private unsafe void MainForm_Shown(Object sender, System.EventArgs e) {
            try {
                g_fpDeviceStatus = DeviceStateChanged;
                g_fpGetFrame = GrabFrame;
                CameraSDK.InitializeDShow(pbPreview.Handle, g_fpDeviceStatus, g_fpGetFrame);
            } catch (Exception ex) {
                Trace.WriteLine("MainForm_Shown exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Teardown runs in the reverse order of setup: stop the preview, release the device, then
        /// shut down the SDK. StopStreaming and DeviceDeinitialize catch their own exceptions, so a
        /// failure in one does not skip the later steps.
        /// </summary>
        private void MainForm_FormClosing(object sender, EventArgs e) {
            try {
                StopStreaming();
                DeviceDeinitialize();
                CameraSDK.DeinitializeDShow();
            } catch (Exception ex) {
                Trace.WriteLine("MainForm_FormClosing exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Returns false when the SDK returns a null pointer or a count of 0. Otherwise it copies
        /// only the first DeviceDetails structure, whatever the count. Exceptions are traced and
        /// rethrown for the caller to handle.
        /// </summary>
        private bool DeviceEnumeration() {
            try {
                int iDevCount = 0;
                // The SDK fills iDevCount through the ref parameter and returns a pointer to the
                // device array.
                IntPtr ptrDeviceDetails = CameraSDK.GetAvailableDevices(ref iDevCount);
                if (ptrDeviceDetails == IntPtr.Zero || iDevCount == 0) {
                    Trace.WriteLine("DeviceEnumeration No Device connected \n ");
                    return false;
                } else {
                    g_DeviceDetails = (DeviceDetails)Marshal.PtrToStructure(ptrDeviceDetails, typeof(DeviceDetails));

                    return true;
                }
            } catch (Exception ex) {
                Trace.WriteLine("DeviceEnumeration exception : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Guarded by g_bIsDeviceInitialized, so a second call while a device is open only traces.
        /// That case arises when a DeviceArrived callback starts another BackgroundTasks. The
        /// method runs on a background thread, which is why the controls are enabled through
        /// Invoke.
        /// </summary>
        private void DeviceInitialize(byte[] DevicePath) {
            UIntPtr uiRslt = UIntPtr.Zero;
            try {
                if (!g_bIsDeviceInitialized) {
                    uiRslt = CameraSDK.InitializeDevice(DevicePath);

                    // A non-zero handle from InitializeDevice means the device opened; only then
                    // is the flag set, the preview started and the controls enabled.
                    if (uiRslt != UIntPtr.Zero) {
                        // The flag must be set before StartStreaming, which returns at once while
                        // it is false.
                        g_bIsDeviceInitialized = true; 
                        StartStreaming();
                    }

                    // Called even when the handle was zero. GetFirmwareAndSerial changes the text
                    // boxes only if both of its SDK calls succeed.
                    GetFirmwareAndSerial();
                    if (g_bIsDeviceInitialized) {
                        this.Invoke(new MethodInvoker(ControlsEnable));
                    }
                } else {
                    Trace.WriteLine("Device already initialized");
                }
            } catch (Exception ex) {
                Trace.WriteLine("DeviceInitialize Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// The flag is cleared only on SUCCESS. For any other return code it stays set.
        /// </summary>
        private void DeviceDeinitialize() {
            try {
                Trace.WriteLine("Device connected");
                int iRslt = CameraSDK.DeinitializeDevice();

                if (iRslt == SUCCESS) {
                    g_bIsDeviceInitialized = false;
                } else if (iRslt == ERROR_DEVICE_NOT_INITIALIZED) {
                    Trace.WriteLine("DeinitializeDevice failed:: Device not limited");
                } else {
                    Trace.WriteLine("DeinitializeDevice failed");
                }
            } catch (Exception ex) {
                Trace.WriteLine("DeviceDeinitialize Exception: " + ex.Message);
            }
        }


        /// <summary>
        /// Changes no fields and only traces the result, so the resize handlers can call it
        /// repeatedly.
        /// </summary>
        private void StopStreaming() {
            try {
                int iRslt = CameraSDK.StopPreview();
                if (iRslt == SUCCESS) {
                    Trace.WriteLine("StopPreview passed");

                } else if (iRslt == ERROR_DEVICE_NOT_INITIALIZED) {
                    Trace.WriteLine("Device not initialized");
                } else {
                    Trace.WriteLine("StopPreview failed");
                }
            } catch (Exception ex) {
                Trace.WriteLine("StopStreaming Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// One ImageProperty is reused for both pin queries, and each query overwrites it.
        /// </summary>
        private void StartStreaming() {
            ImageProperty ip = new ImageProperty();
            try {
                // Does nothing until a device is open, so resize events before initialization have
                // no effect.
                if (!g_bIsDeviceInitialized) {
                    return;
                }

                int iRslt = CameraSDK.StartPreview();

                if (iRslt == SUCCESS) {
                    Trace.WriteLine("StartPreview passed");

                    // The status label reads "Camera preview" only if the video pin's properties
                    // could be read.
                    if (CameraSDK.GetCurrentImageProperty(CameraPin.Video, ref ip) == SUCCESS) {
                        g_iCurVideoWidth = ip.width;
                        g_iCurVideoHeight = ip.height;
                        g_iCurFPS = ip.fps;

                        UpdateStatusLabel(true, "Camera preview");
                    }

                    // If this query fails, the still dimensions keep their previous values, which
                    // are 0 before the first success.
                    if (CameraSDK.GetCurrentImageProperty(CameraPin.Still, ref ip) == SUCCESS) {
                        g_iCurStillWidth = ip.width;
                        g_iCurStillHeight = ip.height;
                    }

                } else if (iRslt == ERROR_DEVICE_NOT_INITIALIZED) {
                    Trace.WriteLine("Device not initialized");
                } else {
                    Trace.WriteLine("StartPreview failed");
                    UpdateStatusLabel(false, "Camera preview failed!");
                }
            } catch (Exception ex) {
                Trace.WriteLine("StartStreaming Exception: " + ex.Message);
                UpdateStatusLabel(false, "Camera preview failed! - " + ex.Message);
            }
        }

        /// <summary>
        /// Callback for dshow device state changes
        /// </summary>
        public void DeviceStateChanged(ref DeviceState eDevState) {
            try {
                Trace.WriteLine($"Device State Changed [{eDevState}]");

                switch (eDevState) {
                    // Every arrival starts a new BackgroundTasks thread. If a device is already
                    // open, DeviceInitialize only traces.
                    case DeviceState.DeviceArrived:       // Device connect event
                        UpdateStatusLabel(true, "Device Arrived");

                        // Start a new intialization
                        backgroundThread = new Thread(BackgroundTasks);
                        backgroundThread.Start();
                        break;
                    // Removal of any device leads to a re-enumeration. If some device is still
                    // listed, nothing else changes here.
                    case DeviceState.DeviceRemoved:       // Device remove event
                        UpdateStatusLabel(true, "Other Device Removed");

                        // Check if the device was removed
                        if (!DeviceEnumeration()) {
                            // Disable Controls if device not connected
                            ControlsDisable();

                            // The flag is cleared without calling DeinitializeDevice.
                            g_bIsDeviceInitialized = false;
                            Trace.WriteLine("DeviceStateChanged : Device removal DeviceEnumeration");
                        }
                        break;
                    // Here the flag is cleared and the controls disabled without re-enumerating.
                    case DeviceState.NoDevice:            // No device event
                        UpdateStatusLabel(false, "No camera connected!");
                        g_bIsDeviceInitialized = false;

                        // Disable Controls if device not connected
                        ControlsDisable();
                        break;
                    case DeviceState.Streaming:           // Enable streaming event
                        UpdateStatusLabel(true, "Camera preview");
                        break;
                    case DeviceState.DisableStreaming:    // Disable streaming event
                        UpdateStatusLabel(true, "No preview available");
                        break;
                    case DeviceState.NoState:
                        UpdateStatusLabel(true, "No State");
                        break;
                }
            } catch (Exception ex) {
                Trace.WriteLine("DeviceStateChanged Exception: " + ex.Message);
            }

        }
        /// <summary>
        /// Called by the SDK through g_fpGetFrame with a native buffer and its length. A length of
        /// 0 or less only sets a red status.
        /// </summary>
        private unsafe void GrabFrame(byte* InputBuff, ref int lBufferLen) { // converts captured still image to JPEG or BMP and saves to user's desktop
            try {
                if (lBufferLen > 0) {
                    // The managed copy is used only by the JPEG path, through the MemoryStream.
                    // The raw path reads InputBuff directly.
                    Byte[] ImgBuffInBytes = new Byte[lBufferLen];
                    Marshal.Copy((IntPtr)InputBuff, ImgBuffInBytes, 0, lBufferLen);

                    BitmapData bData = null;
                    Bitmap bitmap = null;
                    Rectangle rect;
                    IntPtr pPtr = IntPtr.Zero;
                    byte byCr, byCb, byY1, byY2;
                    float BtyR, BtyG, BtyB, BtyR1, BtyG1, BtyB1;
                    int inInd = 0; int inOutInd = 0;


                    // Named by local time to the second, for example yyyyMMddTHHmmss plus an
                    // extension. A second capture with the same name and extension in the same
                    // second replaces the first file, since Image.Save overwrites.
                    string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), DateTime.Now.ToString("yyyyMMddTHHmmss"));

                    // A raw still has 2 bytes per pixel; for example, 640 × 480 gives 614400
                    // bytes. Any other length is treated as a complete encoded image. If
                    // Image.FromStream cannot decode it, the exception is traced and no file is
                    // written.
                    g_iStillImageSize = g_iCurStillWidth * g_iCurStillHeight * 2;
                    if (g_iStillImageSize != lBufferLen) {
                        using (var ms = new MemoryStream(ImgBuffInBytes)) {
                            using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms)) {
                                image.Save(sPath + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                        }
                        UpdateStatusLabel(true, "Still Capture Completed");
                    } else {
                        // Raw path: each 4-byte group becomes two 24-bit pixels written straight
                        // into the locked bitmap memory.
                        bitmap = new Bitmap(g_iCurStillWidth, g_iCurStillHeight, PixelFormat.Format24bppRgb);
                        rect = new Rectangle(0, 0, g_iCurStillWidth, g_iCurStillHeight);
                        bData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                        pPtr = bData.Scan0;

                        // Each inner step reads 4 input bytes and advances i by 2, so the width is
                        // taken in pairs. inOutInd keeps running from row to row rather than
                        // restarting each row.
                        for (int j = 0; j < g_iCurStillHeight; j++) {
                            for (int i = 0; i < g_iCurStillWidth; i += 2) {
                                // Bytes arrive in the order Cr, Y1, Cb, Y2, and both pixels of a
                                // pair share the same two chroma bytes.
                                byCr = InputBuff[inInd];
                                byY1 = InputBuff[inInd + 1];
                                byCb = InputBuff[inInd + 2];
                                byY2 = InputBuff[inInd + 3];
                                inInd += 4;

                                // These are studio-range YCbCr-to-RGB coefficients: luma is offset
                                // by 16 and scaled by 1.164, and chroma is centred on 128. byCr
                                // feeds the red and green terms, byCb the blue and green terms.
                                // For example, Y = 235 with both chroma bytes at 128 gives about
                                // 254.9 on every channel, which Clamp truncates to 254.
                                BtyR = ((1.164f * (byY1 - 16)) + (1.596f * (byCr - 128)));
                                // With both chroma bytes at 128 only the luma term remains; for
                                // example, Y = 16 gives 0 on every channel.
                                BtyG = ((1.164f * (byY1 - 16)) - (0.813f * (byCr - 128)) - (0.391f * (byCb - 128)));
                                BtyB = ((1.164f * (byY1 - 16)) + (2.018f * (byCb - 128)));
                                BtyR1 = ((1.164f * (byY2 - 16)) + (1.596f * (byCr - 128)));
                                BtyG1 = ((1.164f * (byY2 - 16)) - (0.813f * (byCr - 128)) - (0.391f * (byCb - 128)));
                                BtyB1 = ((1.164f * (byY2 - 16)) + (2.018f * (byCb - 128)));

                                // pixel 1, in the blue, green, red order of 24bpp bitmaps
                                byte* pByte = (byte*)pPtr;
                                pByte[inOutInd] = Clamp(BtyB);
                                pByte[inOutInd + 1] = Clamp(BtyG);
                                pByte[inOutInd + 2] = Clamp(BtyR);

                                // pixel 2
                                pByte[inOutInd + 3] = Clamp(BtyB1);
                                pByte[inOutInd + 4] = Clamp(BtyG1);
                                pByte[inOutInd + 5] = Clamp(BtyR1);
                                inOutInd += 6;
                            }
                        }
                        // Bits are unlocked before Save, which needs the bitmap's memory back
                        // under its own control.
                        bitmap.UnlockBits(bData);
                        bitmap.Save(sPath + ".bmp", ImageFormat.Bmp);
                    }

                    // The bitmap is non-null only on the raw path. On the JPEG path the image is
                    // released by its using block.
                    if (bitmap != null) {
                        bitmap.Dispose();
                        bitmap = null;
                    }
                    if (bData != null) {
                        bData = null;
                    }
                } else {
                    UpdateStatusLabel(false, "Still Capture Failed");
                }


            } catch (Exception ex) {
                Trace.WriteLine("Exception GetStillFrame : " + ex.Message);
            }
        }

        /// <summary>
        /// Bounds the value to 0–255, and the cast then drops the fraction: -3.2 becomes 0, 127.9
        /// becomes 127 and 300 becomes 255.
        /// </summary>
        private static byte Clamp(Single input) {
            try {
                if (input < 0) input = 0;
                if (input > 255) input = 255;
                return (byte)Math.Abs(input);
            } catch (Exception ex) {
                Trace.WriteLine("Clamp Exception : " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// ResizeBegin and ResizeEnd bracket a move or resize by the user. The preview is stopped
        /// for its duration and restarted afterwards.
        /// </summary>
        private void MainForm_ResizeBegin(object sender, EventArgs e) {
            StopStreaming();
        }

        /// <summary>
        /// Resize fires on every size change. The preview is restarted here only when WindowState
        /// differs from the stored value, for example on maximize or restore.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e) {
            if (this.WindowState != FormState) {
                FormState = this.WindowState;
                StopStreaming();
                StartStreaming();
            }
        }

        private void MainForm_ResizeEnd(object sender, EventArgs e) {
            StartStreaming();
        }

        /// <summary>
        /// The designer sets this slider's range to -15 to 15. It is the only slider handler that
        /// catches and traces exceptions.
        /// </summary>
        private void tbBrightness_ValueChanged(object sender, EventArgs e) {
            try {
                CameraHelper.SetBrightness(tbBrightness);
                lblBrightnessValue.Text = tbBrightness.Value.ToString();
            } catch (Exception ex) {
                Trace.WriteLine("tbBrightness_ValueChanged Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Both flip check boxes share this handler. It combines their two states into one of four
        /// FlipState values, and each combination is matched by exactly one branch.
        /// </summary>
        private void chkFlip_CheckedChanged(object sender, EventArgs e) {
            CameraHelper.FlipState newValue = CameraHelper.FlipState.NoFlip;
            if (chkHorizontal.Checked && chkVertical.Checked) {
                newValue = CameraHelper.FlipState.BothFlip;
            } else if (!chkHorizontal.Checked && !chkVertical.Checked) {
                newValue = CameraHelper.FlipState.NoFlip;
            } else if (chkHorizontal.Checked) {
                newValue = CameraHelper.FlipState.HorizontalOnly;
            } else if (chkVertical.Checked) {
                newValue = CameraHelper.FlipState.VerticalOnly;
            }
            CameraHelper.SetFlipState(newValue);

        }
        /// <summary>
        /// Reached from DeviceInitialize on the background thread, so the text boxes are written
        /// through Invoke. If GetFirmwareVersion fails, nothing is allocated and the boxes keep
        /// their text.
        /// </summary>
        private void GetFirmwareAndSerial() {
            FWVersionInfo fwVersion = new FWVersionInfo();
            if (CameraSDK.GetFirmwareVersion(ref fwVersion) == SUCCESS) {
                // A 260-byte unmanaged buffer for the SDK to fill with the ID. It is freed below
                // whether or not GetUniqueID succeeds.
                IntPtr ptrUniqueID = Marshal.AllocHGlobal(260);
                if (CameraSDK.GetUniqueID(ptrUniqueID) == SUCCESS) {
                    String UniqueId = Marshal.PtrToStringAuto(ptrUniqueID);
                    this.Invoke(new Action(() => {
                        txtSerialNumber.Text = UniqueId;
                        txtFirmware.Text =
                        fwVersion.MajorVersion + "." +
                        fwVersion.MinorVersion + "." +
                        fwVersion.SDKVersion + "." +
                        fwVersion.SVNVersion;
                    }));
                } else {
                    Trace.WriteLine("GetUniqueID failed +\n");
                }
                Marshal.FreeHGlobal(ptrUniqueID);
            }
        }

        /// <summary>
        /// A radio button raises CheckedChanged both when it is checked and when it is cleared. The
        /// guard makes each mode change send one SetGameValue call, from the newly checked button
        /// only.
        /// </summary>
        private void rbGameControlLevel_CheckedChanged(object sender, EventArgs e) {
            if (rbGameControlLevel.Checked) {
                CameraHelper.SetGameValue(CameraHelper.GameMode.LevelMode);
            }
        }

        private void rbGameControlPulse_CheckedChanged(object sender, EventArgs e) {
            if (rbGameControlPulse.Checked) {
                CameraHelper.SetGameValue(CameraHelper.GameMode.PulseMode);
            }
        }

        private void rbGameControlDual_CheckedChanged(object sender, EventArgs e) {
            if (rbGameControlDual.Checked) {
                CameraHelper.SetGameValue(CameraHelper.GameMode.DualMode);
            }
        }

        /// <summary>
        /// Same guard as the button-mode handlers, so switching the LED sends one call.
        /// </summary>
        private void rbLedOn_CheckedChanged(object sender, EventArgs e) {
            if (rbLedOn.Checked) {
                CameraHelper.SetLedState(CameraHelper.LEDState.On);
            }
        }

        private void rbLedOff_CheckedChanged(object sender, EventArgs e) {
            if (rbLedOff.Checked) {
                CameraHelper.SetLedState(CameraHelper.LEDState.Off);
            }
        }

        /// <summary>
        /// The designer sets this slider's maximum to 30.
        /// </summary>
        private void tbContrast_ValueChanged(object sender, EventArgs e) {
            CameraHelper.SetContrast(tbContrast);
            lblContrastValue.Text = tbContrast.Value.ToString();

        }

        /// <summary>
        /// Cancel, or closing the dialog, returns without touching the camera.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, EventArgs e) {
            const string message = "Are you sure you want to restore the defaults? This will overwrite all existing settings.";
            const string caption = "Restore factory defaults?";

            var result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);

            if (result != DialogResult.OK) {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            // Restore and save are two separate SDK calls. If the save fails, the camera runs with
            // the defaults but keeps its stored settings for the next connection.
            if (CameraSDK.RestoreDefault() == SUCCESS) {
                // Restore default was success, now save
                int iRslt = CameraSDK.SetSaveCameraSettings();
                Cursor.Current = Cursors.Default;
                if (iRslt == SUCCESS) {
                    // Reloads the controls from the camera so they show the restored values. Their
                    // change handlers write those values back.
                    GetCurrentCameraState();
                    MessageBox.Show("Factory defaults have been restored.");
                } else {
                    MessageBox.Show("Unknown error! Unable to save factory defaults. The default values have been restored to the camera, but they have not been saved. Next time you plug the camera in it will have the previous values. You can try to click 'Save Settings' to try again.");
                }
            } else {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Unknown error! Unable to restore factory defaults.");
            }
        }

        private void tbSaturation_ValueChanged(object sender, EventArgs e) {
            CameraHelper.SetSaturation(tbSaturation);
            lblSaturationValue.Text = tbSaturation.Value.ToString();
        }

        private void tbSharpness_ValueChanged(object sender, EventArgs e) {
            CameraHelper.SetSharpness(tbSharpness);
            lblSharpnessValue.Text = tbSharpness.Value.ToString();
        }

        /// <summary>
        /// Runs synchronously on the UI thread, with the wait cursor shown only while the SDK call
        /// runs.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            int iRslt = CameraSDK.SetSaveCameraSettings();
            Cursor.Current = Cursors.Default;

            if (iRslt == SUCCESS) {
                Trace.WriteLine("SetSaveCameraSettings success");
                MessageBox.Show("Settings saved", "Success!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else {
                Trace.WriteLine("SetSaveCameraSettings failed");
                MessageBox.Show("Unknown error, unable to save settings", "ERROR!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }


        private void tbGamma_ValueChanged(object sender, EventArgs e) {
            CameraHelper.SetGamma(tbGamma);
            lblGammaValue.Text = tbGamma.Value.ToString();
        }

        private void tbWhiteBalance_ValueChanged(object sender, EventArgs e) {
            CameraHelper.SetWhiteBalance(tbWhiteBalance);
            lblWhiteBalanceValue.Text = tbWhiteBalance.Value.ToString();
        }

        /// <summary>
        /// Also fires when GetCurrentCameraState sets Checked. The slider is enabled exactly when
        /// auto is off, the same rule ControlsEnable follows.
        /// </summary>
        private void chkWhiteBalanceAuto_CheckedChanged(object sender, EventArgs e) {
            CameraHelper.Auto newValue = CameraHelper.Auto.Off;
            if (chkWhiteBalanceAuto.Checked) {
                tbWhiteBalance.Enabled = false;
                newValue = CameraHelper.Auto.On;
            } else {
                tbWhiteBalance.Enabled = true;
            }

            CameraHelper.SetWhiteBalanceAuto(newValue);
        }

        private void tbExposure_ValueChanged(object sender, EventArgs e) {
            CameraHelper.SetExposure(tbExposure);
            lblExposureValue.Text = tbExposure.Value.ToString();
        }

        private void tbGain_ValueChanged(object sender, EventArgs e) {
            CameraHelper.SetGain(tbGain);
            lblGainValue.Text = tbGain.Value.ToString();
        }

        /// <summary>
        /// Same pattern as white balance, applied to the exposure slider and its Auto box.
        /// </summary>
        private void chkExposureAuto_CheckedChanged(object sender, EventArgs e) {
            CameraHelper.Auto newValue = CameraHelper.Auto.Off;
            if (chkExposureAuto.Checked) {
                tbExposure.Enabled = false;
                newValue = CameraHelper.Auto.On;
            } else {
                tbExposure.Enabled = true;
            }

            CameraHelper.SetExposureAuto(newValue);
        }
        /// <summary>
        /// Called from the background thread, from SDK callbacks and from StartStreaming. Invoke
        /// runs the update on the UI thread and blocks the caller until it finishes. True shows the
        /// message in green and false in red. An Invoke failure, such as a missing window handle,
        /// is only traced.
        /// </summary>
        private void UpdateStatusLabel(bool bStatus, string message) {
            try {
                this.Invoke(new MethodInvoker(() => {
                    // Change GUI elements from different thread
                    if (bStatus) {
                        lblDeviceStatus.ForeColor = System.Drawing.Color.Green;
                        lblDeviceStatus.Text = message;
                    } else {
                        lblDeviceStatus.ForeColor = System.Drawing.Color.Red;
                        lblDeviceStatus.Text = message;
                    }
                }));

            } catch (Exception ex) {
                Trace.WriteLine("UpdateStatusLabel exception : " + ex.Message);
            }
        }
        /// <summary>
        /// <see cref="IDisposable"/> implementation
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes only the designer container. The camera and SDK are released in
            // MainForm_FormClosing, not here.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pbPreview = new System.Windows.Forms.PictureBox();
            this.lblDeviceStatus = new System.Windows.Forms.Label();
            this.btnRestoreDefaults = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.gbOtherOptions = new System.Windows.Forms.GroupBox();
            this.chkExposureAuto = new System.Windows.Forms.CheckBox();
            this.chkWhiteBalanceAuto = new System.Windows.Forms.CheckBox();
            this.lblExposureValue = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tbExposure = new System.Windows.Forms.TrackBar();
            this.lblGainValue = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tbGain = new System.Windows.Forms.TrackBar();
            this.lblWhiteBalanceValue = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tbWhiteBalance = new System.Windows.Forms.TrackBar();
            this.lblGammaValue = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbGamma = new System.Windows.Forms.TrackBar();
            this.lblSharpnessValue = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tbSharpness = new System.Windows.Forms.TrackBar();
            this.lblSaturationValue = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbSaturation = new System.Windows.Forms.TrackBar();
            this.lblContrastValue = new System.Windows.Forms.Label();
            this.lblBrightnessValue = new System.Windows.Forms.Label();
            this.lblContrast = new System.Windows.Forms.Label();
            this.tbContrast = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.tbBrightness = new System.Windows.Forms.TrackBar();
            this.gbButtonMode = new System.Windows.Forms.GroupBox();
            this.rbGameControlDual = new System.Windows.Forms.RadioButton();
            this.rbGameControlPulse = new System.Windows.Forms.RadioButton();
            this.rbGameControlLevel = new System.Windows.Forms.RadioButton();
            this.gbFlip = new System.Windows.Forms.GroupBox();
            this.chkHorizontal = new System.Windows.Forms.CheckBox();
            this.chkVertical = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbLedOff = new System.Windows.Forms.RadioButton();
            this.rbLedOn = new System.Windows.Forms.RadioButton();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.txtFirmware = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
            this.gbOtherOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbExposure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbWhiteBalance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGamma)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSharpness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSaturation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBrightness)).BeginInit();
            this.gbButtonMode.SuspendLayout();
            this.gbFlip.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbPreview
            // 
            this.pbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbPreview.Location = new System.Drawing.Point(465, 44);
            this.pbPreview.Name = "pbPreview";
            this.pbPreview.Size = new System.Drawing.Size(501, 484);
            this.pbPreview.TabIndex = 5;
            this.pbPreview.TabStop = false;
            // 
            // lblDeviceStatus
            // 
            this.lblDeviceStatus.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeviceStatus.ForeColor = System.Drawing.Color.Green;
            this.lblDeviceStatus.Location = new System.Drawing.Point(465, 9);
            this.lblDeviceStatus.Name = "lblDeviceStatus";
            this.lblDeviceStatus.Size = new System.Drawing.Size(501, 24);
            this.lblDeviceStatus.TabIndex = 7;
            this.lblDeviceStatus.Text = "Device State";
            this.lblDeviceStatus.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnRestoreDefaults
            // 
            this.btnRestoreDefaults.Location = new System.Drawing.Point(18, 537);
            this.btnRestoreDefaults.Name = "btnRestoreDefaults";
            this.btnRestoreDefaults.Size = new System.Drawing.Size(120, 36);
            this.btnRestoreDefaults.TabIndex = 16;
            this.btnRestoreDefaults.TabStop = false;
            this.btnRestoreDefaults.Text = "Restore Defaults";
            this.btnRestoreDefaults.UseVisualStyleBackColor = true;
            this.btnRestoreDefaults.Click += new System.EventHandler(this.btnRestoreDefaults_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(339, 536);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(120, 36);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "Save Settings";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // gbOtherOptions
            // 
            this.gbOtherOptions.Controls.Add(this.chkExposureAuto);
            this.gbOtherOptions.Controls.Add(this.chkWhiteBalanceAuto);
            this.gbOtherOptions.Controls.Add(this.lblExposureValue);
            this.gbOtherOptions.Controls.Add(this.label13);
            this.gbOtherOptions.Controls.Add(this.tbExposure);
            this.gbOtherOptions.Controls.Add(this.lblGainValue);
            this.gbOtherOptions.Controls.Add(this.label11);
            this.gbOtherOptions.Controls.Add(this.tbGain);
            this.gbOtherOptions.Controls.Add(this.lblWhiteBalanceValue);
            this.gbOtherOptions.Controls.Add(this.label9);
            this.gbOtherOptions.Controls.Add(this.tbWhiteBalance);
            this.gbOtherOptions.Controls.Add(this.lblGammaValue);
            this.gbOtherOptions.Controls.Add(this.label7);
            this.gbOtherOptions.Controls.Add(this.tbGamma);
            this.gbOtherOptions.Controls.Add(this.lblSharpnessValue);
            this.gbOtherOptions.Controls.Add(this.label5);
            this.gbOtherOptions.Controls.Add(this.tbSharpness);
            this.gbOtherOptions.Controls.Add(this.lblSaturationValue);
            this.gbOtherOptions.Controls.Add(this.label3);
            this.gbOtherOptions.Controls.Add(this.tbSaturation);
            this.gbOtherOptions.Controls.Add(this.lblContrastValue);
            this.gbOtherOptions.Controls.Add(this.lblBrightnessValue);
            this.gbOtherOptions.Controls.Add(this.lblContrast);
            this.gbOtherOptions.Controls.Add(this.tbContrast);
            this.gbOtherOptions.Controls.Add(this.label1);
            this.gbOtherOptions.Controls.Add(this.tbBrightness);
            this.gbOtherOptions.Location = new System.Drawing.Point(18, 109);
            this.gbOtherOptions.Name = "gbOtherOptions";
            this.gbOtherOptions.Size = new System.Drawing.Size(441, 422);
            this.gbOtherOptions.TabIndex = 13;
            this.gbOtherOptions.TabStop = false;
            this.gbOtherOptions.Text = "Other Options";
            // 
            // chkExposureAuto
            // 
            this.chkExposureAuto.AutoSize = true;
            this.chkExposureAuto.Location = new System.Drawing.Point(365, 382);
            this.chkExposureAuto.Name = "chkExposureAuto";
            this.chkExposureAuto.Size = new System.Drawing.Size(49, 18);
            this.chkExposureAuto.TabIndex = 9;
            this.chkExposureAuto.Text = "Auto";
            this.chkExposureAuto.UseVisualStyleBackColor = true;
            this.chkExposureAuto.CheckedChanged += new System.EventHandler(this.chkExposureAuto_CheckedChanged);
            // 
            // chkWhiteBalanceAuto
            // 
            this.chkWhiteBalanceAuto.AutoSize = true;
            this.chkWhiteBalanceAuto.Location = new System.Drawing.Point(365, 285);
            this.chkWhiteBalanceAuto.Name = "chkWhiteBalanceAuto";
            this.chkWhiteBalanceAuto.Size = new System.Drawing.Size(49, 18);
            this.chkWhiteBalanceAuto.TabIndex = 6;
            this.chkWhiteBalanceAuto.Text = "Auto";
            this.chkWhiteBalanceAuto.UseVisualStyleBackColor = true;
            this.chkWhiteBalanceAuto.CheckedChanged += new System.EventHandler(this.chkWhiteBalanceAuto_CheckedChanged);
            // 
            // lblExposureValue
            // 
            this.lblExposureValue.AutoSize = true;
            this.lblExposureValue.Location = new System.Drawing.Point(306, 386);
            this.lblExposureValue.Name = "lblExposureValue";
            this.lblExposureValue.Size = new System.Drawing.Size(13, 14);
            this.lblExposureValue.TabIndex = 23;
            this.lblExposureValue.Text = "0";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(32, 386);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 14);
            this.label13.TabIndex = 22;
            this.label13.Text = "Exposure";
            // 
            // tbExposure
            // 
            this.tbExposure.Location = new System.Drawing.Point(83, 371);
            this.tbExposure.Name = "tbExposure";
            this.tbExposure.Size = new System.Drawing.Size(224, 45);
            this.tbExposure.TabIndex = 8;
            this.tbExposure.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbExposure.ValueChanged += new System.EventHandler(this.tbExposure_ValueChanged);
            // 
            // lblGainValue
            // 
            this.lblGainValue.AutoSize = true;
            this.lblGainValue.Location = new System.Drawing.Point(306, 338);
            this.lblGainValue.Name = "lblGainValue";
            this.lblGainValue.Size = new System.Drawing.Size(13, 14);
            this.lblGainValue.TabIndex = 20;
            this.lblGainValue.Text = "0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(54, 338);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 14);
            this.label11.TabIndex = 19;
            this.label11.Text = "Gain";
            // 
            // tbGain
            // 
            this.tbGain.Location = new System.Drawing.Point(83, 323);
            this.tbGain.Name = "tbGain";
            this.tbGain.Size = new System.Drawing.Size(224, 45);
            this.tbGain.TabIndex = 7;
            this.tbGain.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbGain.ValueChanged += new System.EventHandler(this.tbGain_ValueChanged);
            // 
            // lblWhiteBalanceValue
            // 
            this.lblWhiteBalanceValue.AutoSize = true;
            this.lblWhiteBalanceValue.Location = new System.Drawing.Point(306, 287);
            this.lblWhiteBalanceValue.Name = "lblWhiteBalanceValue";
            this.lblWhiteBalanceValue.Size = new System.Drawing.Size(13, 14);
            this.lblWhiteBalanceValue.TabIndex = 17;
            this.lblWhiteBalanceValue.Text = "0";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 287);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(76, 14);
            this.label9.TabIndex = 16;
            this.label9.Text = "White Balance";
            // 
            // tbWhiteBalance
            // 
            this.tbWhiteBalance.Location = new System.Drawing.Point(83, 272);
            this.tbWhiteBalance.Name = "tbWhiteBalance";
            this.tbWhiteBalance.Size = new System.Drawing.Size(224, 45);
            this.tbWhiteBalance.TabIndex = 5;
            this.tbWhiteBalance.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbWhiteBalance.ValueChanged += new System.EventHandler(this.tbWhiteBalance_ValueChanged);
            // 
            // lblGammaValue
            // 
            this.lblGammaValue.AutoSize = true;
            this.lblGammaValue.Location = new System.Drawing.Point(306, 236);
            this.lblGammaValue.Name = "lblGammaValue";
            this.lblGammaValue.Size = new System.Drawing.Size(13, 14);
            this.lblGammaValue.TabIndex = 14;
            this.lblGammaValue.Text = "0";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(40, 236);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(43, 14);
            this.label7.TabIndex = 13;
            this.label7.Text = "Gamma";
            // 
            // tbGamma
            // 
            this.tbGamma.Location = new System.Drawing.Point(83, 221);
            this.tbGamma.Name = "tbGamma";
            this.tbGamma.Size = new System.Drawing.Size(224, 45);
            this.tbGamma.TabIndex = 4;
            this.tbGamma.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbGamma.ValueChanged += new System.EventHandler(this.tbGamma_ValueChanged);
            // 
            // lblSharpnessValue
            // 
            this.lblSharpnessValue.AutoSize = true;
            this.lblSharpnessValue.Location = new System.Drawing.Point(306, 185);
            this.lblSharpnessValue.Name = "lblSharpnessValue";
            this.lblSharpnessValue.Size = new System.Drawing.Size(13, 14);
            this.lblSharpnessValue.TabIndex = 11;
            this.lblSharpnessValue.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(26, 185);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 14);
            this.label5.TabIndex = 10;
            this.label5.Text = "Sharpness";
            // 
            // tbSharpness
            // 
            this.tbSharpness.Location = new System.Drawing.Point(83, 170);
            this.tbSharpness.Name = "tbSharpness";
            this.tbSharpness.Size = new System.Drawing.Size(224, 45);
            this.tbSharpness.TabIndex = 3;
            this.tbSharpness.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbSharpness.ValueChanged += new System.EventHandler(this.tbSharpness_ValueChanged);
            // 
            // lblSaturationValue
            // 
            this.lblSaturationValue.AutoSize = true;
            this.lblSaturationValue.Location = new System.Drawing.Point(306, 134);
            this.lblSaturationValue.Name = "lblSaturationValue";
            this.lblSaturationValue.Size = new System.Drawing.Size(13, 14);
            this.lblSaturationValue.TabIndex = 8;
            this.lblSaturationValue.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 134);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 14);
            this.label3.TabIndex = 7;
            this.label3.Text = "Saturation";
            // 
            // tbSaturation
            // 
            this.tbSaturation.Location = new System.Drawing.Point(83, 119);
            this.tbSaturation.Name = "tbSaturation";
            this.tbSaturation.Size = new System.Drawing.Size(224, 45);
            this.tbSaturation.TabIndex = 2;
            this.tbSaturation.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbSaturation.ValueChanged += new System.EventHandler(this.tbSaturation_ValueChanged);
            // 
            // lblContrastValue
            // 
            this.lblContrastValue.AutoSize = true;
            this.lblContrastValue.Location = new System.Drawing.Point(306, 83);
            this.lblContrastValue.Name = "lblContrastValue";
            this.lblContrastValue.Size = new System.Drawing.Size(13, 14);
            this.lblContrastValue.TabIndex = 5;
            this.lblContrastValue.Text = "0";
            // 
            // lblBrightnessValue
            // 
            this.lblBrightnessValue.AutoSize = true;
            this.lblBrightnessValue.Location = new System.Drawing.Point(306, 33);
            this.lblBrightnessValue.Name = "lblBrightnessValue";
            this.lblBrightnessValue.Size = new System.Drawing.Size(13, 14);
            this.lblBrightnessValue.TabIndex = 4;
            this.lblBrightnessValue.Text = "0";
            // 
            // lblContrast
            // 
            this.lblContrast.AutoSize = true;
            this.lblContrast.Location = new System.Drawing.Point(37, 83);
            this.lblContrast.Name = "lblContrast";
            this.lblContrast.Size = new System.Drawing.Size(48, 14);
            this.lblContrast.TabIndex = 3;
            this.lblContrast.Text = "Contrast";
            // 
            // tbContrast
            // 
            this.tbContrast.Location = new System.Drawing.Point(83, 68);
            this.tbContrast.Maximum = 30;
            this.tbContrast.Name = "tbContrast";
            this.tbContrast.Size = new System.Drawing.Size(224, 45);
            this.tbContrast.TabIndex = 1;
            this.tbContrast.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbContrast.ValueChanged += new System.EventHandler(this.tbContrast_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "Brightness";
            // 
            // tbBrightness
            // 
            this.tbBrightness.Location = new System.Drawing.Point(83, 17);
            this.tbBrightness.Maximum = 15;
            this.tbBrightness.Minimum = -15;
            this.tbBrightness.Name = "tbBrightness";
            this.tbBrightness.Size = new System.Drawing.Size(224, 45);
            this.tbBrightness.TabIndex = 0;
            this.tbBrightness.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbBrightness.ValueChanged += new System.EventHandler(this.tbBrightness_ValueChanged);
            // 
            // gbButtonMode
            // 
            this.gbButtonMode.Controls.Add(this.rbGameControlDual);
            this.gbButtonMode.Controls.Add(this.rbGameControlPulse);
            this.gbButtonMode.Controls.Add(this.rbGameControlLevel);
            this.gbButtonMode.Location = new System.Drawing.Point(331, 9);
            this.gbButtonMode.Name = "gbButtonMode";
            this.gbButtonMode.Size = new System.Drawing.Size(128, 94);
            this.gbButtonMode.TabIndex = 12;
            this.gbButtonMode.TabStop = false;
            this.gbButtonMode.Text = "Button Mode";
            // 
            // rbGameControlDual
            // 
            this.rbGameControlDual.AutoSize = true;
            this.rbGameControlDual.Location = new System.Drawing.Point(26, 65);
            this.rbGameControlDual.Name = "rbGameControlDual";
            this.rbGameControlDual.Size = new System.Drawing.Size(46, 18);
            this.rbGameControlDual.TabIndex = 2;
            this.rbGameControlDual.TabStop = true;
            this.rbGameControlDual.Text = "Dual";
            this.rbGameControlDual.UseVisualStyleBackColor = true;
            this.rbGameControlDual.CheckedChanged += new System.EventHandler(this.rbGameControlDual_CheckedChanged);
            // 
            // rbGameControlPulse
            // 
            this.rbGameControlPulse.AutoSize = true;
            this.rbGameControlPulse.Location = new System.Drawing.Point(26, 42);
            this.rbGameControlPulse.Name = "rbGameControlPulse";
            this.rbGameControlPulse.Size = new System.Drawing.Size(51, 18);
            this.rbGameControlPulse.TabIndex = 1;
            this.rbGameControlPulse.TabStop = true;
            this.rbGameControlPulse.Text = "Pulse";
            this.rbGameControlPulse.UseVisualStyleBackColor = true;
            this.rbGameControlPulse.CheckedChanged += new System.EventHandler(this.rbGameControlPulse_CheckedChanged);
            // 
            // rbGameControlLevel
            // 
            this.rbGameControlLevel.AutoSize = true;
            this.rbGameControlLevel.Location = new System.Drawing.Point(26, 19);
            this.rbGameControlLevel.Name = "rbGameControlLevel";
            this.rbGameControlLevel.Size = new System.Drawing.Size(51, 18);
            this.rbGameControlLevel.TabIndex = 0;
            this.rbGameControlLevel.TabStop = true;
            this.rbGameControlLevel.Text = "Level";
            this.rbGameControlLevel.UseVisualStyleBackColor = true;
            this.rbGameControlLevel.CheckedChanged += new System.EventHandler(this.rbGameControlLevel_CheckedChanged);
            // 
            // gbFlip
            // 
            this.gbFlip.Controls.Add(this.chkHorizontal);
            this.gbFlip.Controls.Add(this.chkVertical);
            this.gbFlip.Location = new System.Drawing.Point(154, 9);
            this.gbFlip.Name = "gbFlip";
            this.gbFlip.Size = new System.Drawing.Size(171, 94);
            this.gbFlip.TabIndex = 11;
            this.gbFlip.TabStop = false;
            this.gbFlip.Text = "Flip Image";
            // 
            // chkHorizontal
            // 
            this.chkHorizontal.AutoSize = true;
            this.chkHorizontal.Location = new System.Drawing.Point(21, 44);
            this.chkHorizontal.Name = "chkHorizontal";
            this.chkHorizontal.Size = new System.Drawing.Size(74, 18);
            this.chkHorizontal.TabIndex = 1;
            this.chkHorizontal.Text = "Horizontal";
            this.chkHorizontal.UseVisualStyleBackColor = true;
            this.chkHorizontal.CheckedChanged += new System.EventHandler(this.chkFlip_CheckedChanged);
            // 
            // chkVertical
            // 
            this.chkVertical.AutoSize = true;
            this.chkVertical.Location = new System.Drawing.Point(21, 20);
            this.chkVertical.Name = "chkVertical";
            this.chkVertical.Size = new System.Drawing.Size(62, 18);
            this.chkVertical.TabIndex = 0;
            this.chkVertical.Text = "Vertical";
            this.chkVertical.UseVisualStyleBackColor = true;
            this.chkVertical.CheckedChanged += new System.EventHandler(this.chkFlip_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbLedOff);
            this.groupBox1.Controls.Add(this.rbLedOn);
            this.groupBox1.Location = new System.Drawing.Point(18, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(132, 94);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "LED Light";
            // 
            // rbLedOff
            // 
            this.rbLedOff.AutoSize = true;
            this.rbLedOff.Location = new System.Drawing.Point(26, 42);
            this.rbLedOff.Name = "rbLedOff";
            this.rbLedOff.Size = new System.Drawing.Size(41, 18);
            this.rbLedOff.TabIndex = 1;
            this.rbLedOff.TabStop = true;
            this.rbLedOff.Text = "Off";
            this.rbLedOff.UseVisualStyleBackColor = true;
            this.rbLedOff.CheckedChanged += new System.EventHandler(this.rbLedOff_CheckedChanged);
            // 
            // rbLedOn
            // 
            this.rbLedOn.AutoSize = true;
            this.rbLedOn.Location = new System.Drawing.Point(26, 19);
            this.rbLedOn.Name = "rbLedOn";
            this.rbLedOn.Size = new System.Drawing.Size(39, 18);
            this.rbLedOn.TabIndex = 0;
            this.rbLedOn.TabStop = true;
            this.rbLedOn.Text = "On";
            this.rbLedOn.UseVisualStyleBackColor = true;
            this.rbLedOn.CheckedChanged += new System.EventHandler(this.rbLedOn_CheckedChanged);
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(753, 537);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(95, 14);
            this.label14.TabIndex = 17;
            this.label14.Text = "Firmware version:";
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(772, 558);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(76, 14);
            this.label15.TabIndex = 18;
            this.label15.Text = "Serial number:";
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSerialNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerialNumber.Location = new System.Drawing.Point(854, 556);
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.ReadOnly = true;
            this.txtSerialNumber.Size = new System.Drawing.Size(112, 20);
            this.txtSerialNumber.TabIndex = 21;
            this.txtSerialNumber.TabStop = false;
            // 
            // txtFirmware
            // 
            this.txtFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFirmware.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFirmware.Location = new System.Drawing.Point(854, 534);
            this.txtFirmware.Name = "txtFirmware";
            this.txtFirmware.ReadOnly = true;
            this.txtFirmware.Size = new System.Drawing.Size(112, 20);
            this.txtFirmware.TabIndex = 22;
            this.txtFirmware.TabStop = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(978, 581);
            this.Controls.Add(this.txtFirmware);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.btnRestoreDefaults);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gbOtherOptions);
            this.Controls.Add(this.gbButtonMode);
            this.Controls.Add(this.gbFlip);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblDeviceStatus);
            this.Controls.Add(this.pbPreview);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(994, 620);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RALBEVEL Camera Configuration";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.ResizeBegin += new System.EventHandler(this.MainForm_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
            this.gbOtherOptions.ResumeLayout(false);
            this.gbOtherOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbExposure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbWhiteBalance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGamma)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSharpness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSaturation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBrightness)).EndInit();
            this.gbButtonMode.ResumeLayout(false);
            this.gbButtonMode.PerformLayout();
            this.gbFlip.ResumeLayout(false);
            this.gbFlip.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
