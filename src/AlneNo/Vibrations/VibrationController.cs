/*
 * Gates haptic feedback behind an on/off flag kept in PlayerPrefs under "_ctrl_vibrate". Awake
 * starts iOS haptics and loads the flag, and OnDestroy releases them. Every trigger, whether
 * immediate, delayed or repeated, ends in Impact or Haptic, which check canVibrate before calling
 * MMVibrationManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeTec;

namespace AlneNo.Vibrations
{
    public class VibrationController : SingletonMonoBehaviour<VibrationController>
    {
        public bool canVibrate = true;

        void Awake()
        {
            MMVibrationManager.iOSInitializeHaptics();
            // Only on first launch does the model check set the default; afterwards the value
            // stored by SetVibrate wins.
            if (!PlayerPrefs.HasKey("_ctrl_vibrate"))
            {
                PlayerPrefs.SetInt("_ctrl_vibrate", IsSupportLightVibrate() ? 1 : 0);
            }
            canVibrate = PlayerPrefs.GetInt("_ctrl_vibrate", 1) == 1;
        }

        public void Init()
        {
        }

       

        private bool IsSupportLightVibrate()
        {
            var model = SystemInfo.deviceModel;
            //iPad不支持轻触震动
            if (model.Contains("iPad"))
            {
                return false;
            }
            //iphone7以上支持轻触震动
            if (model.Contains("iPhone"))
            {
                // Example: "iPhone9,1" becomes "iPhone9", then "9", so 9 passes; "iPhone8,4" gives
                // 8 and returns false. An unparsable number leaves vNumber at 0, which also
                // returns false.
                var version = model.Split(',')[0].Replace("iPhone", "");
                var vNumber = 0;
                int.TryParse(version, out vNumber);
                if (vNumber <= 8)
                {
                    return false;
                }
            }
            // Models that are neither iPad nor iPhone count as supported.
            return true;
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            MMVibrationManager.iOSReleaseHaptics();
        }

        public void SetVibrate(bool enable)
        {
            canVibrate = enable;
            PlayerPrefs.SetInt("_ctrl_vibrate", canVibrate ? 1 : 0);
        }

        public void DelayImpact(float delay)
        {
            // Invoke looks the method up by this string, so it must match Impact's name.
            Invoke("Impact", delay);
        }

        public void ImpactSustain(float interval = 0.1f, float duration = 0.5f, float delay = 0f)
        {
            StartCoroutine(_ImpactSustain(interval, duration, delay));
        }

        IEnumerator _ImpactSustain(float interval, float duration, float delay)
        {
            yield return new WaitForSeconds(delay);
            // With the defaults (0.1, 0.5), Impact fires after each interval, about five pulses,
            // though float subtraction can leave a small remainder and add one more.
            while (duration > 0f)
            {
                yield return new WaitForSeconds(interval);
                Impact();
                duration -= interval;
            }
        }


        /// <summary>
        /// 轻度震动
        /// </summary>
        public void Impact()
        {

            // The flag is read at each pulse, so turning vibration off mid-sustain stops later
            // pulses.
            if (!canVibrate)
            {
                return;
            }
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }

        public void Haptic(HapticTypes type)
        {
            if (!canVibrate)
            {
                return;
            }
            MMVibrationManager.Haptic(type);
        }
    }
}
