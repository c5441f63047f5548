/*
 * Forwards Android SoundPool load completion to a C# callback. Only sampleId is passed on; the
 * status and the pool argument are not. The method name onLoadComplete must match the Java
 * interface.
 */
using System;
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
    public class OnLoadCompleteListener: AndroidJavaProxy
    {
    
        public OnLoadCompleteListener(Action<int> callback): base("android.media.SoundPool$OnLoadCompleteListener")
        {
            Callback = callback;
        }
    
        public Action<int> Callback;
    
        void onLoadComplete(AndroidJavaObject soundPool, int sampleId, int status) 
        {
            Callback(sampleId);
        }
    }
}
