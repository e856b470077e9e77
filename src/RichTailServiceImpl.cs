/*
 * Builds one MD5 fingerprint of the running Android app. It hashes the package signature hash
 * codes, classes.dex and the two managed assemblies inside the APK, joins those values with a
 * fixed suffix and hashes the result again. Init starts this work as a single coroutine, and the
 * coroutine runs the steps in sequence. IsInit turns true at the end of RefreshDllFile2, and hash
 * is assigned after that in initialize.
 */
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using System.Text;


public class RichTailServiceImpl : MonoBehaviour
{   
    /// <summary>
    /// Stops Init from starting a second coroutine while one is still running.
    /// </summary>
    private bool initializing = false;
    public string hash { get; internal set; }
    public bool IsInit { get; private set; }
    private string hashSignature { get; set; }
    private string hashDex { get; set; }
    private string hashDll1 { get; set; }
    private string hashDll2 { get; set; }
    private string hashSo { get; set; }
    /// <summary>
    /// Fixed suffix added last to the string that is hashed into hash.
    /// </summary>
    private string salt { get { return "salt"; } }

    public void Init()
    {
        if (IsInit || initializing)
        {
            return;
        }

        StartCoroutine(initialize());
    }

    private IEnumerator initialize()
    {
        initializing = true;

        RefreshSignature();
        yield return StartCoroutine(RefreshClassDex());
        yield return StartCoroutine(RefreshDllFile1());
        yield return StartCoroutine(RefreshDllFile2());

        // The join order is part of the result: changing the order or any piece changes hash.
        string t = hashSignature + hashDex + hashDll1 + hashDll2 + salt;
        byte[] temp = System.Text.Encoding.UTF8.GetBytes(t);
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash2 = md5.ComputeHash(temp);
        StringBuilder sb2 = new StringBuilder();
        for (int i = 0; i < hash2.Length; i++)
        {
            sb2.Append(hash2[i].ToString("x2"));
        }
        // hash is 32 lowercase hex characters, one "x2" pair for each of MD5's 16 bytes.
        hash = sb2.ToString();
    }

    private void RefreshSignature()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
        string packageName = jo.Call <string>("getPackageName");

        AndroidJavaObject pckg = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 64); //64 const = PackageManager.GET_SIGNATURES
        AndroidJavaObject[] signatureArray = pckg.Get<AndroidJavaObject[]>("signatures");
        hashSignature = string.Empty;
        // Each signature's Java hashCode is appended as uppercase hex with no separator, so two
        // signatures give one unbroken string.
        foreach (AndroidJavaObject ajo in signatureArray)
            hashSignature += ajo.Call<int>("hashCode").ToString("X");
    }

    private IEnumerator RefreshClassDex()
    {
        string urlScheme = "jar:file://";
        string apkPath = Application.dataPath;
        string separator = "!/";
        string entry = "classes.dex";


        // Builds a jar:file URL to an entry inside the APK at Application.dataPath, which WWW then
        // reads.
        string url = urlScheme + apkPath + separator + entry;


        WWW www = new WWW(url);

        yield return www;

        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(www.bytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }

        hashDex = sb.ToString();
    }

    private IEnumerator RefreshDllFile1()
    {
        string urlScheme = "jar:file://";
        string apkPath = Application.dataPath;
        string separator = "!/";
        // Same read-and-hash steps as RefreshClassDex, applied to the main managed assembly.
        string entry = "assets/bin/Data/Managed/Assembly-CSharp.dll";


        string url = urlScheme + apkPath + separator + entry;


        WWW www = new WWW(url);

        yield return www;

        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(www.bytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }

        hashDll1 = sb.ToString();
    }

    private IEnumerator RefreshDllFile2()
    {
        string urlScheme = "jar:file://";
        string apkPath = Application.dataPath;
        string separator = "!/";
        // Same steps again for the firstpass assembly. This is the last step of initialize, so it
        // also closes the init state.
        string entry = "assets/bin/Data/Managed/Assembly-CSharp-firstpass.dll";


        string url = urlScheme + apkPath + separator + entry;


        WWW www = new WWW(url);

        yield return www;

        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(www.bytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }

        hashDll2 = sb.ToString();
        initializing = false;
        IsInit = true;
    }

    /// <summary>
    /// Computes a SHA-1 of libunity.so in the app's native library folder and stores 40 lowercase
    /// hex characters in hashSo.
    /// </summary>
    private void RefreshSoHash()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject appInfo = currentActivity.Call<AndroidJavaObject>("getApplicationInfo");
        string nativeLibPath = appInfo.Get<string>("nativeLibraryDir");
        string SoPath = Path.Combine(nativeLibPath, "libunity.so");
        FileStream SoStream = new FileStream(SoPath, FileMode.Open, FileAccess.Read);

        SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
        byte[] checkSum = sha1.ComputeHash(SoStream);
        SoStream.Close();

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < checkSum.Length; i++)
        {
            sb.Append(checkSum[i].ToString("x2"));
        }
        hashSo = sb.ToString();
    }
}
