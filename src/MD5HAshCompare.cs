/*
 * Compares and formats MD5 digests of byte arrays. Each method creates its own MD5 provider and
 * hashes its input, then compares digest bytes directly or compares the uppercase hex text from
 * ByteArrayToString.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class MD5HAshCompare
{
    public static bool EqulHash(byte[] sSourceData1, byte[] sSourceData2)
    {


        HashAlgorithm md5 = new MD5CryptoServiceProvider();

        byte[] arrHashData1 = md5.ComputeHash(sSourceData1);


        byte[] arrHashData2 = md5.ComputeHash(sSourceData2);

        bool resultHash = false;


        // The loop walks both digests until the first differing byte; the result is true only when
        // the index reaches the end.
        if (arrHashData2.Length == arrHashData1.Length)
        {
            int i = 0;
            while ((i < arrHashData2.Length) && (arrHashData2[i] == arrHashData1[i]))
            {
                i += 1;
            }
            if (i == arrHashData2.Length)
            {
                resultHash = true;
            }
            else
            {
                resultHash = false;
            }
        }

        return resultHash;
    }


    public static bool EqulHash(byte[] sSourceData1, string hash)
    {


        HashAlgorithm md5 = new MD5CryptoServiceProvider();

        byte[] arrHashData1 = md5.ComputeHash(sSourceData1);

        // Case-sensitive ordinal string comparison against ByteArrayToString's uppercase output.
        return ByteArrayToString(arrHashData1).Equals(hash);
    }

    public static string GetHash(byte[] sourceData)
    {

        HashAlgorithm md5 = new MD5CryptoServiceProvider();

        byte[] arrHashData1 = md5.ComputeHash(sourceData);



        return ByteArrayToString(arrHashData1);

    }



    /// <summary>
    /// Writes two uppercase hex digits per byte with format X2; for example, byte 0x0A becomes
    /// "0A".
    /// </summary>
    public static string ByteArrayToString(byte[] arrInput)
    {

        int i;



        StringBuilder sOutput = new StringBuilder(arrInput.Length);



        for (i = 0; i < arrInput.Length - 1; i++)
        {

            sOutput.Append(arrInput[i].ToString("X2"));

        }



        return sOutput.ToString();

    }

}
