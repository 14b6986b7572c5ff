using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Utility class providing reusable methods
/// </summary>
public class Utility : Singleton<Utility>
{
    /// <summary>
    /// Moves an object smoothly between from and to position
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="fromPos"></param>
    /// <param name="toPos"></param>
    /// <param name="time"></param>
    public void MoveObject(Transform obj, Vector3 fromPos, Vector3 toPos, float time)
    {
        // The coroutine runs on this singleton, so it stops if the singleton is disabled or
        // destroyed.
        StartCoroutine(MoveObjectSmoothly(obj, fromPos, toPos, time));
    }
    /// <summary>
    /// Moves an object smoothly between current position and  passed desired position
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="toPos"></param>
    /// <param name="time"></param>
    public void MoveObject(Transform obj, Vector3 toPos, float time)
    {
        StartCoroutine(MoveObjectSmoothly(obj, obj.position, toPos, time));
    }
    /// <summary>
    /// Gets a random string of given size
    /// </summary>
    /// <param name="size"></param>
    /// <returns></returns>
    public string GetRandomStringOfSize(int size)
    {
        // 36 characters. Random.Range with ints excludes the upper bound, so indices are 0 to 35.
        // A size of 0 or less returns an empty string.
        string randomStringSeed = "abcdefghijklmnopqrstuvwxyz0123456789";

        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < size; i++)
        {

            char currentChar = randomStringSeed[Random.Range(0, randomStringSeed.Length)];
            builder.Append(currentChar);
        }

        return builder.ToString();
    }
    /// <summary>
    /// Converts the given string to base64string
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string Base64Encode(string str)
    {
        var strBytes = System.Text.Encoding.UTF8.GetBytes(str);
        return System.Convert.ToBase64String(strBytes);
    }
    /// <summary>
    /// Returns base64decoded  string for given base64 string
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string Base64Decode(string str)
    {
        // Throws FormatException on input that is not valid base64.
        var strBytes = System.Convert.FromBase64String(str);
        return System.Text.Encoding.UTF8.GetString(strBytes);
    }

    /// <summary>
    /// Captures a screenshot and returns it
    /// </summary>
    /// <param name="capturedScreen"></param>
    public void TakeScreenshot(System.Action<byte[]> capturedScreen)
    {
        StartCoroutine(CaptureScreenshot(capturedScreen));
    }
    /// <summary>
    /// Captures a screenshot and returns it
    /// </summary>
    /// <param name="capturedScreen"></param>
    public void GetScreenshotSprite(System.Action<Sprite> capturedScreen)
    {
        StartCoroutine(CaptureScreenshot(capturedScreen));
    }
    /// <summary>
    /// Checks the internet connection of the device
    /// </summary>
    /// <returns>true if connected to internet or else returns false.</returns>
    public bool HasInternetConnection()
    {
        // Checks only the reachability type. Any carrier or LAN connection counts as connected
        // without a request being made.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return false;

        return true;
    }

    IEnumerator MoveObjectSmoothly(Transform obj, Vector3 fromPos, Vector3 toPos, float time)
    {
        // i rises by deltaTime/time each frame. For example, time 2 at 60 fps adds about 0.0083
        // per frame, which takes about 120 frames. The last step can pass 1, and Lerp clamps it to
        // toPos.
        var i = 0.0f;
        while (i < 1.0f)
        {
            i += Time.deltaTime * (1 / time);
            obj.position = Vector3.Lerp(fromPos, toPos, i);
            yield return null;
        }
    }

    IEnumerator CaptureScreenshot(System.Action<byte[]> capturedScreen)
    {
        // ReadPixels needs the finished frame, so it waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        Texture2D image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        image.Apply();

        // The PNG bytes are handed over before the texture is destroyed.
        capturedScreen.Invoke(image.EncodeToPNG());

        Destroy(image);
    }


    IEnumerator CaptureScreenshot(System.Action<Sprite> capturedScreen)
    {
        yield return new WaitForEndOfFrame();

        Texture2D image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        image.Apply();

        // The texture backs the returned sprite, so it is left alive; whoever holds the sprite
        // owns it.
        capturedScreen.Invoke(Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f)));


    }
}
