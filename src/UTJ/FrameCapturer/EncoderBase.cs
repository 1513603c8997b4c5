/*
 * Abstract base for encoders: constructing one hooks domain unload to call
 * fcAPI.fcWaitAsyncDelete, and subclasses implement Release and IsValid.
 */
using System;


namespace UTJ.FrameCapturer
{
    public abstract class EncoderBase
    {
        public EncoderBase()
        {
            // Every construction adds another subscription, so on unload the handler runs once per
            // encoder ever created.
            AppDomain.CurrentDomain.DomainUnload += EncoderBase.WaitAsyncDelete;
        }

        public static void WaitAsyncDelete(object sender, EventArgs e)
        {
            fcAPI.fcWaitAsyncDelete();
        }

        public abstract void Release();

        public abstract bool IsValid();
    }
}
