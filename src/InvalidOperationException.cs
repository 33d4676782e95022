using System;

namespace AlraTo.UMXClient
{
    /// <summary>
    /// EXCEPTION THAT IS THROWN WHEN A INVOKED OPERATION IS INVALID FOR THE SYSTEM STATE
    /// </summary>
    public class InvalidOperationException : Exception
    {
        /// <summary>
        /// THIS TYPE HIDES SYSTEM.INVALIDOPERATIONEXCEPTION. INSIDE THIS NAMESPACE THE UNQUALIFIED
        /// NAME MEANS THIS CLASS, SO CATCH THE SYSTEM TYPE BY ITS FULL NAME.
        /// </summary>
        public InvalidOperationException(string description):base("Invalid operation request: "+description)
        {

        }
    }

    /// <summary>
    /// EXCEPTION THAT IS THROWN WHEN ATTEMPTING TO EXECUTE A MODE OPERATION WHEN THE CAPTURE MODE IS INVALID
    /// </summary>
    public class InvalidCaptureModeException : Exception
    {
        /// <summary>
        /// THE CAPTURE MODE IS PUT STRAIGHT INTO THE MESSAGE. A NULL MODE GIVES A MESSAGE ENDING
        /// AFTER THE WORD MODE.
        /// </summary>
        public InvalidCaptureModeException(string captureMode) : base("Invalid capture mode " + captureMode) { }
    }

}
