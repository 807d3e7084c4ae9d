/*
 * Shows a button whose image comes from a URL and is cached on disk, and opens a link when
 * clicked. SetParam must run before Start. Start reads the cached file if it exists, or else
 * starts LoadImage, which downloads, saves and then reads it.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ButtonGameOtherApp : MonoBehaviour
{
	[HideInInspector]
	public string link;

	[HideInInspector]
	public string image;

	private string folder = "/Images";

	public void SetParam(string link, string image)
	{
		this.link = link;
		this.image = image;
	}

	public void Onclick()
	{
		GameHelper.OpenUrl(link);
	}

	private void Start()
	{
		byte[] bytes = Encoding.UTF8.GetBytes(image);
		// The cache name is the Base64 of the URL's UTF-8 bytes with '/' swapped for '_', so it
		// stays a single file name; for example, "ab" gives "YWI=".
		string path = Application.persistentDataPath + folder + "/" + Convert.ToBase64String(bytes).Replace('/', '_');
		if (!File.Exists(path))
		{
			StartCoroutine(LoadImage(image));
		}
		else
		{
			ReadImage(path);
		}
	}

	private IEnumerator LoadImage(string image)
	{
		UnityWebRequest www = UnityWebRequest.Get(image);
		yield return www.SendWebRequest();
		// Nothing is saved on failure, so the next Start tries the download again.
		if (!www.isNetworkError && !www.isHttpError)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(image);
			string path = Application.persistentDataPath + folder + "/" + Convert.ToBase64String(bytes).Replace('/', '_');
			if (!Directory.Exists(Application.persistentDataPath + folder))
			{
				Directory.CreateDirectory(Application.persistentDataPath + folder);
			}
			byte[] data = www.downloadHandler.data;
			File.WriteAllBytes(path, data);
			ReadImage(path);
		}
		www.Dispose();
	}

	private void ReadImage(string fullName)
	{
		if (Directory.Exists(Application.persistentDataPath + folder))
		{
			byte[] data = File.ReadAllBytes(fullName);
			// The 1x1 size is a placeholder, since LoadImage resizes the texture to the decoded
			// image.
			Texture2D texture2D = new Texture2D(1, 1);
			texture2D.LoadImage(data);
			if (texture2D.width > 0 && texture2D.height > 0)
			{
				GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0f, 0f), 100f);
			}
		}
	}
}
