/*
 * When m_bRepeat is set, replays the inherited curve animation every m_fDurationTime seconds while
 * enabled.
 */
using UnityEngine;

public class AODNcCurveAnimation : NcCurveAnimation 
{
	public bool m_bRepeat;
	void OnEnable()
	{
		if(m_bRepeat)
		{
			m_bAutoDestruct = false;				
			Invoke("Repeat", m_fDurationTime);
		}	
	}

	void OnDisable()
	{
		CancelInvoke("Repeat");
	}

	void Repeat()
	{
		OnResetReplayStage(true);
		// Rescheduling itself forms the loop, which OnDisable cancels.
		Invoke("Repeat", m_fDurationTime);
	}
}
