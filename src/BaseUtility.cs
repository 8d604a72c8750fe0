/*
 * Static helpers for time strings, scene-wide transitions, orthographic camera bounds, colour
 * edits, safe-area UI scaling, activation checks and string cleanup. The safe-area path runs
 * ResizeWrapper, which picks a scale, into ResizeSafeAreaWrapper, and both read
 * GetAdjustedSafeArea.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public static class BaseUtility
    {
        /// <summary>
        /// Fields are split from the absolute time, and a leading field appears when it or any
        /// larger field is nonzero or forced. Example with defaults: 3725.5 gives 1 hour, 2
        /// minutes, 5 seconds and 500 ms, printed as 01:02:05, or 01:02:05.500 with
        /// showMilliSeconds; 45 prints as 45.
        /// </summary>
        public static string SecondsToTimeString(float time, bool showZeroDays = false, bool showZeroHours = false, bool showZeroMinutes = false, bool showSeconds = true, bool showMilliSeconds = false)
        {
            float absTime = Mathf.Abs(time);
            int days = Mathf.FloorToInt(absTime / 86400f);
            int hours = Mathf.FloorToInt((absTime - days * 86400f) / 3600f);
            int minutes = Mathf.FloorToInt((absTime - days * 86400f - hours * 3600f) / 60f);
            int seconds = Mathf.FloorToInt(absTime - days * 86400f - hours * 3600f - minutes * 60f);
            int milliseconds = Mathf.FloorToInt((absTime - Mathf.FloorToInt(absTime)) * 1000f);
            // Only the sign is kept from the original value, so -90 prints as -01:30.
            string text = ((time < 0f) ? "-" : "");
            if (days > 0 || showZeroDays)
            {
                // PadLeft only adds digits, so more than 99 days prints in full.
                text = text + days.ToString().PadLeft(2, '0') + ":";
            }
            if (days > 0 || showZeroDays || hours > 0 || showZeroHours)
            {
                text = text + hours.ToString().PadLeft(2, '0') + ":";
            }
            if (days > 0 || showZeroDays || hours > 0 || showZeroHours || minutes > 0 || showZeroMinutes)
            {
                text += minutes.ToString().PadLeft(2, '0');
                if (showSeconds)
                {
                    text += ":";
                }
            }
            if (showSeconds)
            {
                text += seconds.ToString().PadLeft(2, '0');
            }
            if (showMilliSeconds)
            {
                text = text + "." + milliseconds.ToString().PadLeft(3, '0');
            }
            return text;
        }

        /// <summary>
        /// Only active objects are found, and IsChildOf also accepts the parent itself. The largest
        /// transition time is returned so a caller can wait for every object to finish.
        /// </summary>
        public static float ShowAllWithTransition(GameObject parent = null)
        {
            var time = 0f;
            foreach (var g in GameObject.FindObjectsByType<GameObject>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
            {
                //if a parent is given, make sure g is a child
                if (parent == null || g.transform.IsChildOf(parent.transform))
                {
                    var transTime = g.TransitionIn(false, true);
                    time = Mathf.Max(time, transTime);
                }
            }
            return time;
        }

        public static float RemoveAllWithTransition(GameObject parent = null, bool destroy = false)
        {
            var time = 0f;
            foreach (var g in GameObject.FindObjectsByType<GameObject>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
            {
                //if a parent is given, make sure g is a child
                if (parent == null || g.transform.IsChildOf(parent.transform))
                {
                    var transTime = g.RemoveWithTransition(true, destroy);
                    time = Mathf.Max(time, transTime);
                }
            }
            return time;
        }

        /// <summary>
        /// Perspective cameras give zero here, so the Left, Right, Bottom and Top helpers then
        /// return the camera's own position. Example: size 5 and aspect 16/9 give about 17.78 by 10
        /// world units.
        /// </summary>
        public static Vector2 GetCameraWorldSize(Camera cam)
        {
            if (!cam.orthographic)
            {
                return Vector2.zero;
            }

            return new Vector2(2f * cam.orthographicSize * cam.aspect, 2f * cam.orthographicSize);
        }

        public static Vector2 GetCameraWorldHalfSize(Camera cam)
        {
            if (!cam.orthographic)
            {
                return Vector2.zero;
            }

            return new Vector2(cam.orthographicSize * cam.aspect, cam.orthographicSize);
        }

        public static float GetCameraWorldLeft(Camera cam)
        {
            return cam.transform.position.x - GetCameraWorldHalfSize(cam).x;
        }

        public static float GetCameraWorldRight(Camera cam)
        {
            return cam.transform.position.x + GetCameraWorldHalfSize(cam).x;
        }

        public static float GetCameralWorldBottom(Camera cam)
        {
            return cam.transform.position.y - GetCameraWorldHalfSize(cam).y;
        }

        public static float GetCameraWorldTop(Camera cam)
        {
            return cam.transform.position.y + GetCameraWorldHalfSize(cam).y;
        }

        /// <summary>
        /// The R, G, B and RGB variants keep the alpha; ColorSwapA replaces alpha and is the only
        /// one callable as an extension.
        /// </summary>
        public static Color ColorSwapRGB(Color color, float r, float g, float b)
        {
            color = new Color(r, g, b, color.a);
            return color;
        }

        public static Color ColorSwapR(Color color, float r)
        {
            color = new Color(r, color.g, color.b, color.a);
            return color;
        }

        public static Color ColorSwapG(Color color, float g)
        {
            color = new Color(color.r, g, color.b, color.a);
            return color;
        }

        public static Color ColorSwapB(Color color, float b)
        {
            color = new Color(color.r, color.g, b, color.a);
            return color;
        }

        public static Color ColorSwapA(this Color color, float a)
        {
            color = new Color(color.r, color.g, color.b, a);
            return color;
        }

        /// <summary>
        /// Positions are divided by the canvas scale to turn pixels into canvas units, and a zero
        /// scale is treated as 1 so nothing divides by zero. sizeDelta is divided by scale so that,
        /// once localScale multiplies it back, the wrapper spans the safe area. Example: a safe
        /// height of 1000 on a 1080 screen turns scale 1 into about 0.93.
        /// </summary>
        public static void ResizeSafeAreaWrapper(GameObject canvas, RectTransform wrapperRect, float scale, bool isPhone)
        {
            if (canvas != null && wrapperRect != null)
            {
                Rect rect = GetAdjustedSafeArea(isPhone);
                Vector2 canvasScale = new Vector2((canvas.transform.localScale.x != 0) ? canvas.transform.localScale.x : 1f, (canvas.transform.localScale.y != 0) ? canvas.transform.localScale.y : 1f);
                scale *= rect.height / (float)Screen.height;
                wrapperRect.anchoredPosition = new Vector2(rect.x / canvasScale.x, rect.y / canvasScale.y);
                wrapperRect.sizeDelta = new Vector2(rect.width / canvasScale.x / scale, rect.height / canvasScale.y / scale);
                wrapperRect.localScale = new Vector3(scale, scale, 1f);
            }
        }

        public static Rect GetAdjustedSafeArea(bool isPhone)
        {
            if (isPhone)
            {
                // Phones keep at least 15 pixels from every screen edge. Example on a
                // 2400-pixel-wide screen with safe x 0 and width 2400: x moves to 15 and width
                // drops to 2385, then the right check trims it to 2370.
                var phoneSafeArea = 15;
                var safeArea = UnityEngine.Device.Screen.safeArea;
                var mSafeArea = new Rect { x = safeArea.x, y = safeArea.y, width = safeArea.width, height = safeArea.height };

                if (mSafeArea.x < phoneSafeArea)
                {
                    var diff = phoneSafeArea - mSafeArea.x;
                    mSafeArea.x = phoneSafeArea;
                    mSafeArea.width -= diff;
                }

                if (Screen.width - phoneSafeArea < mSafeArea.x + mSafeArea.width)
                {
                    var diff = (mSafeArea.x + mSafeArea.width) - (Screen.width - phoneSafeArea);
                    mSafeArea.width -= diff;
                }

                if (mSafeArea.y < phoneSafeArea)
                {
                    var diff = phoneSafeArea - mSafeArea.y;
                    mSafeArea.y = phoneSafeArea;
                    mSafeArea.height -= diff;
                }

                if (Screen.height - phoneSafeArea < mSafeArea.y + mSafeArea.height)
                {
                    var diff = (mSafeArea.y + mSafeArea.height) - (Screen.height - phoneSafeArea);
                    mSafeArea.height -= diff;
                }
                return mSafeArea;
            }
            else
            {
                return UnityEngine.Device.Screen.safeArea;
            }
        }

        public static void ResizeWrapper(GameObject canvas, RectTransform wrapperRect, bool isPhone, bool isSwitch)
        {
            // Dividing by 16/9 measures the aspect against widescreen; the scale is the smaller of
            // that ratio and maxScale, clamped to 0.5..1. Example: a non-phone 1920x1080 area
            // gives ratio 1 and scale 0.75, and a phone area of 1024 by 768 gives 0.75 too.
            var maxScale = (isPhone || isSwitch) ? 1f : 0.75f;

            var area = GetAdjustedSafeArea(isPhone);

            var screenRatio = (Mathf.Max(area.width, area.height) / Mathf.Min(area.width, area.height)) / 1.7777778f;
            var scale = Mathf.Clamp(Mathf.Min(screenRatio, maxScale), 0.5f, 1f);

            ResizeSafeAreaWrapper(canvas, wrapperRect, scale, isPhone);
        }

        /// <summary>
        /// Calls SetActive only when the state differs, and does nothing for a null or destroyed
        /// object.
        /// </summary>
        public static void SetActive(GameObject gameObject, bool active)
        {
            if (gameObject != null)
            {
                if (gameObject.activeSelf != active)
                {
                    gameObject.SetActive(active);
                }
            }
        }

        public static void SetActive(MonoBehaviour monoBehaviour, bool active)
        {
            if (monoBehaviour != null && monoBehaviour.gameObject != null)
            {
                if (monoBehaviour.gameObject.activeSelf != active)
                {
                    monoBehaviour.gameObject.SetActive(active);
                }
            }
        }

        /// <summary>
        /// The Vector2 becomes a point at z 0 before projecting, and the resulting depth is
        /// dropped.
        /// </summary>
        public static bool WorldPosInScreen(Camera cam, Vector2 pos)
        {
            return cam != null && ScreenPosInScreen(cam.WorldToScreenPoint(pos));
        }

        public static bool ScreenPosInScreen(Vector2 pos)
        {
            // Strict comparisons make points exactly on an edge count as outside.
            return pos.x > 0 && pos.x < Screen.width && pos.y > 0 && pos.y < Screen.height;
        }

        public static bool ColorsAlike(Color color1, Color color2)
        {
            // Each RGB channel must differ by less than 0.1; alpha is ignored.
            return Mathf.Abs(color1.r - color2.r) < .1f && Mathf.Abs(color1.g - color2.g) < .1f && Mathf.Abs(color1.b - color2.b) < .1f;
        }

        public static string HexConverter(Color color)
        {
            // Gives #RRGGBB without alpha; e.g. pure red becomes #FF0000.
            return "#" + ColorUtility.ToHtmlStringRGB(color);
        }

        /// <summary>
        /// Shifts the world position from the pivot to the middle of the rect, scaled by
        /// lossyScale. Example: pivot x 0, width 100 and scale 1 add 50, while pivot 0.5 adds
        /// nothing. A null rect gives zero.
        /// </summary>
        public static Vector2 GetCenertRectPos(this RectTransform rt)
        {
            if (rt != null)
            {
                var x = rt.position.x + (-rt.sizeDelta.x * rt.pivot.x + (rt.sizeDelta.x * .5f)) * rt.lossyScale.x;
                var y = rt.position.y + (-rt.sizeDelta.y * rt.pivot.y + (rt.sizeDelta.y * .5f)) * rt.lossyScale.y;

                return new Vector2 { x = x, y = y };
            }
            return Vector2.zero;
        }

        /// <summary>
        /// Writes the message, the exception text and the stack trace as three separate error
        /// entries.
        /// </summary>
        public static void LogError(this Exception e, string message)
        {
            Debug.LogError(message);
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }

        public static List<UnityEngine.Object> GetAllObjects(UnityEngine.Object objectRoot)
        {
            var list = new List<UnityEngine.Object>();

            return list;
        }

        public static List<UnityEngine.Object> GetAllObjects(UnityEngine.Object[] objectList)
        {

            var list = new List<UnityEngine.Object>();

                foreach (var item in objectList)
                {
                    list.AddRange(GetAllObjects(item));
                }
            

            return list;
        }

        /// <summary>
        /// Replace makes one pass without rescanning, so three newlines shrink to two. Surrounding
        /// whitespace is then trimmed, and null comes back unchanged.
        /// </summary>
        public static string CleanString(this string s)
        {

            if (s == null)
            {
                return s;
            }

            return s.Replace("\n\n", "\n").Trim();
        }
    }
}
