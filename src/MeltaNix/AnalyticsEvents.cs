/*
 * Static strings naming the payment and game start and stop events.
 */
namespace MeltaNix {
	public class AnalyticsEvents {
		public static string FIRST_PAYMENT_EVENT = "First payment";
		public static string PAYMENT_EVENT = "Payment";
		public static string START_EVENT = "Start game";
		public static string STOP_EVENT = "Stop game";
	}
}
