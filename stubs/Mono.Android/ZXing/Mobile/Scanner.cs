// Stands in for the ZXing.Mobile binding: Scan() waits for the host's `scan TEXT` (or its cancel), which completes the pending scan.
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScannerBase
    {
        static TaskCompletionSource<Result> pending;
        public Task<Result> Scan()
        {
            pending?.TrySetResult(null);
            pending = new TaskCompletionSource<Result>();
            return pending.Task;
        }
        // true while a scan waits for a code
        public static bool Scanning => pending != null;
        // reads text as the scanned code, or cancels the scan when text is null; false when no scan waits
        public static bool Complete(string text)
        {
            var p = pending;
            pending = null;
            return p != null && p.TrySetResult(text == null ? null : new Result(text));
        }
    }

    public class MobileBarcodeScanner : MobileBarcodeScannerBase
    {
        public static void Initialize(Android.App.Application app) { }
    }
}
