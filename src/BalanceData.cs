/*
 * Loads balance parameters from the T_Balance CSV resource into a dictionary keyed by SystemParam.
 * The first read of Instance builds the object and parses every data row once, and later
 * GetBalance calls only look values up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Balance.csvにて管理しているパラメータを呼び出すクラス
public class BalanceData
{
    private static BalanceData instance;

    private Dictionary<SystemParam, float> balanceDic;

    public BalanceData()
    {
        balanceDic = new Dictionary<SystemParam, float>();
        Load();
    }

    /// <summary>
    /// インスタンスを返す。
    /// </summary>
    public static BalanceData Instance
    {
        get
        {
            if (instance == null)
            {
                // The object is created on first access, so the CSV is parsed only when a value is
                // first needed.
                instance = new BalanceData();
            }

            return instance;
        }
    }

    /// <summary>
    /// 初期化処理を実行する。
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// Resourcesフォルダに格納しているT_Balanceを読み込む。
    /// </summary>
    private void Load()
    {
        // T_Balanceをテキストファイルとして
        // Resourcesフォルダから取得します。
        var jwslot = Resources.Load("Data/T_Balance") as TextAsset;

        // 文字列リーダーを生成します。
        var reader = new CSVReader(jwslot.text);
        this.balanceDic.Clear();

        // ヘッダの解析
        reader.ReadHeader();
        // ヘッダ以外の解析
        while (reader.Read())
        {
            // The SystemParam column is matched to the enum ignoring case. An unknown name makes
            // Enum.Parse throw, and a repeated name makes Add throw, so each parameter may appear
            // only once.
            this.balanceDic.Add((SystemParam)Enum.Parse(typeof(SystemParam), reader.GetString("SystemParam"), true), reader.GetFloat("Value"));
        }

    }

    /// <summary>
    /// SystemParamから値を取得
    /// </summary>
    /// <param name="type">Type.</param>
    public float GetBalance(SystemParam type)
    {
        // This throws KeyNotFoundException when the CSV had no row for type.
        return balanceDic[type];
    }
}
