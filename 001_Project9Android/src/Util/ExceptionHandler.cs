/*
 * Logs an exception to the local error log once for every stack frame, using each frame's
 * declaring type and method as the screen and method names. It then shows the message as a long
 * toast when an activity is given. Any failure inside the handler goes to the Android log under
 * APPNAME instead of being rethrown.
 */
using System;
using Android.App;
using System.Diagnostics;

namespace Project9Android.Util
{

    public class ExceptionHandler : ApplicationException
    {
        public ExceptionHandler()
        {

        }

        static ExceptionHandler exceptionInstance;
        public static ExceptionHandler Instance
        {
            get
            {
                if (exceptionInstance == null)
                    return exceptionInstance = new ExceptionHandler();
                else
                    return exceptionInstance;
            }
        }

        public void HandleException(Exception exception, Activity activity)
        {
            try
            {

                StackTrace st = new StackTrace(exception, true);
                // An exception with three frames produces three log rows, each carrying the full
                // message and trace; an exception that was never thrown has no frames and writes
                // none.
                if (st.FrameCount > 0)
                {
                    foreach (StackFrame f in st.GetFrames())
                    {
                        var screenName = f.GetMethod().ReflectedType.Name;
                        var methodName = f.GetMethod().Name;



                        BlackBox.LogError(screenName, methodName, exception);

                    }
                }

                if (activity != null)
                    Android.Widget.Toast.MakeText(activity, exception.Message, Android.Widget.ToastLength.Long).Show();



            }
            catch (Exception er)
            {
                Android.Util.Log.Error(Constants.APPNAME, er.Message);

            }
        }


    }
}
