/*
 * Offers five process-wide Stopwatch instances, each created on the first read of its property and
 * then shared by every caller. The getters take no lock, and nothing here starts or resets a
 * stopwatch, so callers control timing themselves.
 */
using System.Diagnostics;

namespace Intel.Tools.DeviceManager {
	public static class MyTimers {

		private static Stopwatch _sw1 = null;
		public static Stopwatch sw1 {
			get {
				if (_sw1 == null) { _sw1 = new Stopwatch(); }
				return _sw1;
			}
		}
		private static Stopwatch _sw2 = null;
		public static Stopwatch sw2 {
			get {
				if (_sw2 == null) { _sw2 = new Stopwatch(); }
				return _sw2;
			}
		}
		private static Stopwatch _sw3 = null;
		public static Stopwatch sw3 {
			get {
				if (_sw3 == null) { _sw3 = new Stopwatch(); }
				return _sw3;
			}
		}
		private static Stopwatch _sw4 = null;
		public static Stopwatch sw4 {
			get {
				if (_sw4 == null) { _sw4 = new Stopwatch(); }
				return _sw4;
			}
		}
		private static Stopwatch _sw5 = null;
		public static Stopwatch sw5 {
			get {
				if (_sw5 == null) { _sw5 = new Stopwatch(); }
				return _sw5;
			}
		}
	}
}
