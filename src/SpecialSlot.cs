/*
 * Renders one special event in a list. It shows the local start and end times and the downloaded
 * image, and builds coloured title and description text from markup. Invalidate clears the labels
 * made for the previous event, then addLabels clones the w/r/g/b template labels and lays them
 * out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialSlot : MonoBehaviour
{
	/// <summary>
	/// A title or description row is split into segments at "(-)". Each segment starts with a
	/// three-character colour marker such as "(r)".
	/// </summary>
	string[] sep = { "(-)" }; //구분자 
	/// <summary>
	/// The description is split into rows at "(n)".
	/// </summary>
	string[] sepRow = { "(n)" }; //구분자 
	private EventData data;
	private UILabel timeLab;
	private UITexture backTex;
	private Transform tTitle, tDesc;
	private Dictionary<string, UILabel> titleDic,descDic;
	private string[] title, descRow, desc;
	private List<UILabel> lblTitle,lblDesc1,lblDesc2;
	
	private bool isInit;
	private void Init()
	{
		if(this.isInit) return;
		this.isInit = true;
		
		var t = transform;
		timeLab = t.Find("Time").GetComponent<UILabel>();
		backTex = t.Find("Texture").GetComponent<UITexture>();
		tTitle = t.Find("Title");
		tDesc = t.Find("Desc");
		titleDic = new Dictionary<string, UILabel>();
		titleDic.Add("w", t.Find("Title/Type/w").GetComponent<UILabel>());
		titleDic.Add("r", t.Find("Title/Type/r").GetComponent<UILabel>());
		titleDic.Add("g", t.Find("Title/Type/g").GetComponent<UILabel>());
		titleDic.Add("b", t.Find("Title/Type/b").GetComponent<UILabel>());
		
		descDic = new Dictionary<string, UILabel>();
		descDic.Add("w", t.Find("Desc/Type/w").GetComponent<UILabel>());
		descDic.Add("r", t.Find("Desc/Type/r").GetComponent<UILabel>());
		descDic.Add("g", t.Find("Desc/Type/g").GetComponent<UILabel>());
		descDic.Add("b", t.Find("Desc/Type/b").GetComponent<UILabel>());
	}
	
    public void Invalidate(EventData _data)
    {
		Init();
        this.data = _data;
        this.timeLab.text = string.Format("{0:yyyy.MM.dd HH:mm} ~ {1:yyyy.MM.dd HH:mm}", this.data.startTime.ToLocal(), this.data.endTime.ToLocal());
        NonCreateSingleton<GameManager>.Instance.SetURLImage(this.backTex, this.data.imgUrl);
		// The old labels are destroyed first so that a recycled list item does not keep text from
		// an earlier event.
		clearLabels();
		addLabels();

    }

	void clearLabels()
	{
		if(lblTitle!=null && lblTitle.Count>0)
		{
			foreach (UILabel _lblTitle in lblTitle)
			{
				Destroy(_lblTitle.gameObject);
			}			
		}
		if(lblDesc1!=null && lblDesc1.Count>0)
		{
			foreach (UILabel _lblDesc in lblDesc1)
			{
				Destroy(_lblDesc.gameObject);
			}			
		}		
		if(lblDesc2!=null && lblDesc2.Count>0)
		{
			foreach (UILabel _lblDesc in lblDesc2)
			{
				Destroy(_lblDesc.gameObject);
			}			
		}	
		lblTitle = null;
		lblDesc1 = null;
		lblDesc2 = null;
	}
	
	void addLabels()
	{
		title = this.data.title.Split(sep, StringSplitOptions.RemoveEmptyEntries); //구분자로 문자열 분할
		string[] txt;
		float space = 5;
		float sizeAll;
		float size;
		float pos;
		lblTitle = new List<UILabel>();
		for (int i = 0; i < title.Length; i++)
		{
			// Key extraction: "(r)Double" splits at ')' into "(r" and "Double", and removing "("
			// leaves "r".
			txt = title[i].Split(')');
			txt[0] = txt[0].Trim().Replace("(",string.Empty);
		    // An unknown key yields a single white label holding the raw segment text, and break
		    // skips every later segment.
		    if (!titleDic.ContainsKey(txt[0]))
		    {
			    lblTitle.Add(UnityEngine.Object.Instantiate(titleDic["w"]));
			    lblTitle[i].transform.parent = tTitle;
			    lblTitle[i].transform.localScale = Vector3.one;
			    lblTitle[i].transform.localPosition = Vector3.zero;
			    lblTitle[i].text = title[i];
			    lblTitle[i].transform.Find("shadow").GetComponent<UILabel>().text = title[i];
		        break;
		    }

			lblTitle.Add(UnityEngine.Object.Instantiate(titleDic[txt[0]]));
			lblTitle[i].transform.parent = tTitle;
			lblTitle[i].transform.localScale = Vector3.one;
			lblTitle[i].transform.localPosition = Vector3.zero;
			// TrimStart then Substring(3) drops the marker: " (w) EXP" becomes " EXP". A segment
			// shorter than three characters after trimming makes Substring throw.
			lblTitle[i].text = title[i].TrimStart().Substring(3);
			lblTitle[i].transform.Find("shadow").GetComponent<UILabel>().text = title[i].TrimStart().Substring(3);
		}

		sizeAll = 0;
		foreach (UILabel _p_lblTitle in lblTitle)
		{
				// Title labels run left to right. With widths 40 and 60 and space 5, the first
				// sits at 0 and sizeAll becomes 45; the second moves to 50 and sizeAll becomes
				// 110.
				_p_lblTitle.transform.localPosition += Vector3.right * (sizeAll > 0 ? sizeAll + space : sizeAll);
				sizeAll += _p_lblTitle.localSize.x + space;               
		}
		
		
		descRow = this.data.desc.Split(sepRow, StringSplitOptions.RemoveEmptyEntries); //구분자로 문자열 분할
		space = 2;
		for (int i = 0; i < descRow.Length; i++)
		{
			sizeAll = 0;
			desc = descRow[i].Split(sep, StringSplitOptions.RemoveEmptyEntries); //구분자로 문자열 분할
			List<UILabel> p_lblDesc;
			if (i < 1)
			{
				// Row 0 fills lblDesc1. Each later row assigns a fresh list to lblDesc2.
				p_lblDesc = lblDesc1 = new List<UILabel>();
			}
			else
			{
				p_lblDesc = lblDesc2 = new List<UILabel>();
			}

			for (int j = 0; j < desc.Length; j++)
			{
			    txt = desc[j].Split(')');
			    txt[0] = txt[0].Trim().Replace("(", string.Empty);

			    if (!descDic.ContainsKey(txt[0]))
			    {
			        p_lblDesc.Add(UnityEngine.Object.Instantiate(descDic["w"]));
			        p_lblDesc[ j].transform.parent = tDesc;
			        p_lblDesc[j].transform.localScale = Vector3.one;
			        p_lblDesc[j].transform.localPosition = Vector3.zero;
			        p_lblDesc[j].text = desc[ j];
			        // sizeAll sums the widths plus a 2-unit space between labels. For widths 40
			        // and 60 this gives 102.
			        sizeAll += p_lblDesc[j].localSize.x + (sizeAll > 0 ? space : 0);
			        break;
			    }

			    p_lblDesc.Add(UnityEngine.Object.Instantiate(descDic[txt[0]]));
			    p_lblDesc[j].transform.parent = tDesc;
			    p_lblDesc[j].transform.localScale = Vector3.one;
			    p_lblDesc[j].transform.localPosition = Vector3.zero;
			    p_lblDesc[j].text = desc[j].TrimStart().Substring(3);
			    sizeAll += p_lblDesc[j].localSize.x + (sizeAll > 0 ? space : 0);
			}

			// Half the row width is used to centre the row about x = 0.
			sizeAll *= .5f;
			tDesc.localPosition = Vector3.down * 15;
			size = 0;
			pos = 0;
			foreach (UILabel _p_lblDesc in p_lblDesc)
			{
				size = _p_lblDesc.localSize.x;
				pos += size > 0 ? size + space : size;
				// With widths 40 and 60 and half-width 51, the first label gets x = 42 − 20 − 51 =
				// −29 and the second x = 104 − 30 − 51 = 23. With more than one row, row 0 sits at
				// y 17.5 and the others at −17.5.
				_p_lblDesc.transform.localPosition = new Vector3(((pos - size * .5f - sizeAll)), descRow.Length>1? (i==0? 17.5f : -17.5f ): 0, 0);
			}

		}
    }

	/// <summary>
	/// Destroys the texture set on backTex by SetURLImage when this slot is destroyed.
	/// </summary>
	void OnDestroy()
	{
		//texture release
		GameObject.DestroyImmediate(backTex.mainTexture);
	}
}
