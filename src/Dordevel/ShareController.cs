/*
 * Opens the Android share sheet for text with an optional file or PNG-encoded texture. The public
 * entry points only log and return in the editor; otherwise they start a coroutine that waits for
 * the end of the frame, then builds an ACTION_SEND intent through the Java bridge and starts it
 * from Unity's current activity. For a texture, the image is first written to persistent storage
 * and that path is attached.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

namespace Dordevel
{
public class ShareController : MonoBehaviour
{	
	private IEnumerator ShareCoroutine(string text, string path = null, string type = "image/*")
	{	
		// Waits until the frame has finished rendering before handing off to the native intent.
		yield return new WaitForEndOfFrame();
		 	
		ShareNative(text, path, type);
	}

	private IEnumerator ShareTextureCoroutine(string text, Texture2D texture)
	{			
		yield return new WaitForEndOfFrame();

		string path = SaveTexture(texture);
		ShareNative(text, path);
	}

	private void ShareNative(string text, string path, string type = "image/*")
	{
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", type);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), text);
	
		// A stream is attached only when a path is given and the file exists on disk; otherwise
		// the intent carries the text alone.
		if (!string.IsNullOrEmpty (path)) 
		{
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");

			AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", path);
			AndroidJavaObject uriFileRef = uriClass.CallStatic<AndroidJavaObject> ("fromFile", fileObject);

			bool isExist = fileObject.Call<bool>("exists");

			UnityEngine.Debug.Log (string.Format("File {0} exists: {1}", path, isExist));

			if (isExist == true) 
			{
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriFileRef);
			}			
		}

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call("startActivity", intentObject);
	}

	private string SaveTexture(Texture2D texture)
	{
		byte[] bytes = texture.EncodeToPNG();

		// The name comes from the current local time string with spaces, slashes and colons turned
		// into underscores, so saves that share the same time string overwrite the same file.
		string path = Application.persistentDataPath + "/s_" + System.DateTime.Now.ToString().Replace(" ", "_").Replace("/", "_").Replace(":", "_") + ".png";

		File.WriteAllBytes(path, bytes);

		return path;
	}
	
	public void Share(string text)
	{
		// A null path makes ShareNative send text only, though the type is still the image
		// default.
		ShareWithPath (text, null);
	}

	public void ShareWithPath(string text, string path, string type = "image/*")
	{
		if(Application.isEditor == true)
		{
			UnityEngine.Debug.Log(string.Format("ShareWithPath: {0}:{2}, {1}", text, path, type));

			return;
		}

		UnityEngine.Debug.Log(string.Format("ShareWithPath: {1}, {0}", path, type));

		StartCoroutine(ShareCoroutine(text, path, type));
	}

	public void ShareWithTexture(string text, Texture2D texture)
	{
		if(Application.isEditor == true)
		{
			UnityEngine.Debug.Log(string.Format("ShareWithTexture: {0}", text));

			return;
		}

		UnityEngine.Debug.Log(string.Format("ShareWithTexture"));

		StartCoroutine(ShareTextureCoroutine(text, texture));
	}
}
}
