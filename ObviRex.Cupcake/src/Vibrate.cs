using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ObviRex.Cupcake {
	/// <summary>
	/// Vibrates the device: smartphones use the vibration API, other devices
	/// switch the notification LEDs on for the requested time.
	/// </summary>
	internal static class Vibrate {
		/// <summary>
		/// One timer is shared by both paths. While it is non-null a run is active, and further
		/// calls are ignored until the callback clears it.
		/// </summary>
		private static Timer m_Timer;

		/// <summary>
		/// The Vibrate function vibrates the vibration device on the system platform.
		/// </summary>
		/// <param name="cvn">Number of vibration cycles.  This parameter can be set to 0, in which case the hardware turns on or off the vibration device at the rate specified by rgvi.</param>
		/// <param name="rgvn">Pointer to a list of message lengths in milliseconds. Each pulse has corresponding values for length of on and off time in the structure that this parameter points to. When you use an RGVI structure for a vibrator, only the Length member typically is used; the other members may be ignored. </param>
		/// <param name="fRepeat">Specifies whether to repeat the vibration or not. TRUE indicates that vibration repeats until the VibrateStop function is called; FALSE indicates that vibration follows the value of the cvn parameter.</param>
		/// <param name="dwTimeout">Timeout, in milliseconds, of the vibration. When dwTimeout is reached, the vibration stops. A value of INFINITE indicates that the vibration continues until stopped through a reset, by putting the device into a Suspend state, or by calling VibrateStop. </param>
		/// <returns>
		///Nonzero indicates success. Zero indicates failure. To get extended error information, use the GetLastError function.
		///</returns>
		[DllImport("aygshell.dll", EntryPoint = "Vibrate", SetLastError = true)]
		private static extern int VibratePlay(int cvn, IntPtr rgvn, uint fRepeat, uint dwTimeout);

		/// <summary>
		/// The VibrateStop function stops the vibration.
		/// </summary>
		/// <returns>Nonzero indicates success. Zero indicates failure. To get extended error information, use the GetLastError function.</returns>
		[DllImport("aygshell.dll", EntryPoint = "VibrateStop", SetLastError = true)]
		private static extern int VibrateStop();

		//-------------------------------------------------------------------
		//
		// Notification LED interface and functions here
		//
		//-------------------------------------------------------------------


		[StructLayout(LayoutKind.Sequential)]
		internal struct NLED_SETTINGS_INFO {
			public Int32 LedNum;
			public Int32 OffOnBlink;
			public Int32       TotalCycleTime;
			public Int32       OnTime;
			public Int32       OffTime;
			public Int32       MetaCycleOn;
			public Int32       MetaCycleOff;
		};

		[DllImport("coredll.dll", EntryPoint = "NLedSetDevice", SetLastError = true)]
		private static extern bool NLedSetDevice(Int16 nID, ref NLED_SETTINGS_INFO pOutput);

		#region Device Vibration

		/// <summary>
		/// Vibrates the device.
		/// </summary>
		/// <param name="milliseconds"></param>
		public static void VibrateDevice(int milliseconds) {
			try {
				if (Statics.IsSmartphone()) {
					SmartphoneVibrate(milliseconds);
				}
				else {
					PocketPcVibrate(milliseconds);
				}

			}
			catch (Exception e) {
				// Any failure, such as a missing native entry point, falls back to logging and a
				// sound.
				Statics.logger("Report Vibrate.VibrateDevice, " + e.Message);
				Statics.PlaySound("Player_Turn");
			}
		}

		private static void SmartphoneVibrate(int milliseonds) {
			if (m_Timer == null) {
				// Period Timeout.Infinite makes the callback fire once, after the given time.
				m_Timer = new Timer(new TimerCallback(StopSmartphone), null, milliseonds, Timeout.Infinite);
				// vibrate repeatedly without a timeout; the timer stops it
				VibratePlay(0, IntPtr.Zero, uint.MaxValue, uint.MaxValue);
			}
		}

		/// <summary>
		/// This runs on a thread-pool thread. Clearing m_Timer lets the next call start a new run.
		/// </summary>
		private static void StopSmartphone(object state) {
			m_Timer = null;
			VibrateStop();
		}

		private static void PocketPcVibrate(int milliseconds) {
			if (m_Timer == null) {
				m_Timer = new Timer(new TimerCallback(StopPocketPc), null, milliseconds, Timeout.Infinite);
				var s = new NLED_SETTINGS_INFO();
				// In the NLED settings, 1 switches an LED on and 0 switches it off.
				s.OffOnBlink = 1;
				// Every LED index from 0 through 11 is set. The return value is ignored, and each
				// exception is caught per LED so one failure does not skip the rest.
				for (int i = 0; i <= 11; i++) {
					s.LedNum = i;
					try {
						NLedSetDevice((Int16)i, ref s);
					}
					catch (Exception e) {
						Statics.logger("Report Vibrate.PocketPcVibrate, " + e.Message);
					}
				}
			}
		}

		private static void StopPocketPc(object state) {
			m_Timer = null;
			var s = new NLED_SETTINGS_INFO();
			s.OffOnBlink = 0;
			// Mirrors PocketPcVibrate, switching the same LED indexes off.
			for (int i = 0; i <= 11; i++) {
				s.LedNum = i;
				try {
					NLedSetDevice((Int16)i, ref s);
				}
				catch (Exception e) {
					Statics.logger("Report Vibrate.StopPocketPc, " + e.Message);
				}
			}
		}

		#endregion

	}

}
