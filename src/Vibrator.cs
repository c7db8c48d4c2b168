/*
 * Wraps a Java vibration plugin class for Android, forwarding each call by method name through
 * AndroidJavaClass.CallStatic.
 */
using UnityEngine;
using System;

public class Vibrator : System.IDisposable {

    private bool calledInit = false;
    /// <summary>
    /// Held for the object's lifetime and released in Dispose.
    /// </summary>
    AndroidJavaClass cls_Vibrator = new AndroidJavaClass("com.unity3d.Plugin.VibratorPluginActivity");

    /// <summary>
    /// 初始化，一定要先调用此方法
    /// </summary>
    public void Init() {
        // The plugin's Init receives the current Android activity, read from UnityPlayer's static
        // currentActivity field; the using blocks release both temporary Java references.
        using (AndroidJavaClass cls_Player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject obj_Activity = cls_Player.GetStatic<AndroidJavaObject>("currentActivity")) {

                cls_Vibrator.CallStatic("Init", obj_Activity);
            }
        }
        // Set only after the Java Init call returns, so an exception there leaves isInitialized
        // false.
        calledInit = true;

    }

    /// <summary>
    /// 检查是否已初始化
    /// </summary>
    public bool isInitialized() {
        return calledInit;
    }

    /// <summary>
    /// 震动，pattern为自定义震动模式
    /// </summary>
    /// <param name="pattern">
    /// 自定义震动模式。 
    /// 数组中数字的意义依次是[静止时长，震动时长，静止时长，震动时长，静止时长，震动时长…]时长的单位是毫秒
    /// </param>
    ///  <param name="repeat_index"> 
    ///  震动重复模式。 
    /// -1为不重复，0为一直震动 
    /// </param>
    public void VibratePattern(long[] pattern, int repeat_index) {
        cls_Vibrator.CallStatic("VibratePattern", pattern, repeat_index);

    }

    /// <summary>
    /// 震动milliseconds毫秒
    /// </summary>
    public void Vibrate(long milliseconds) {
        cls_Vibrator.CallStatic("Vibrate", milliseconds);
    }

    /// <summary>
    /// 取消震动
    /// </summary>
    public void Cancel() {
        cls_Vibrator.CallStatic("Cancel");
    }


    public void Dispose() {
        cls_Vibrator.Dispose();
    }
}
