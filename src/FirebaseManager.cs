using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Reads the ad networks' order from the Firebase database: "full" for interstitials and "reward"
/// for rewarded videos. Both stay empty until read, and AdsManager then uses its default orders.
/// </summary>
public class FirebaseManager : Singleton<FirebaseManager>
{
    [HideInInspector]
    public string[] arrStringFull = new string[0];

    [HideInInspector]
    public string[] arrStringReward = new string[0];

    [Serializable]
    private class DataAds
    {
        public string[] full = new string[0];
        public string[] reward = new string[0];
    }

    private void Start()
    {
        StartCoroutine(GetDataAds());
    }

    private IEnumerator GetDataAds()
    {
        UnityWebRequest www = UnityWebRequest.Get(Config.FIREBASE_URL);
        yield return www.SendWebRequest();
        // A failed read leaves both orders empty.
        if (!www.isNetworkError && !www.isHttpError)
        {
            DataAds data = JsonUtility.FromJson<DataAds>(www.downloadHandler.text);
            this.arrStringFull = data.full;
            this.arrStringReward = data.reward;
        }
    }
}
