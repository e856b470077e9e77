/*
 * Shows queued text messages in an animated toast, up to four per batch. ShowToast queues a
 * message and starts MoveAni, which shows a batch only if the animation is idle.
 * ToastAnimationEvent stops the animation and shows the next batch, or destroys the whole toast UI
 * once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToastWindow : MonoBehaviour
{
	private bool awake;

	private Animation moveAni;

	private UILabel messageLab;

	private bool isPlay;

	private Queue messageQueue = new Queue();
		
	void Awake()
	{
		awake = true;
	}

	/// <summary>
	/// Calls Awake by hand if Unity has not run it yet, then caches the animation and the label.
	/// </summary>
	public void Init()
	{
		if (awake == false)
		{
			Awake();
		}

		Init_Toast();
	}

	private void Init_Toast()
	{
		moveAni = transform.GetComponent<Animation>();
		messageLab = transform.Find("Background/Message").GetComponent<UILabel>();
	}

	public void ShowToast(string message)
	{		
		messageQueue.Enqueue(message);

		// Only the first queued message waits 0.5 seconds; later calls try at once and stop if an
		// animation is playing.
		if(messageQueue.Count == 1)
		{ 
		StartCoroutine(MoveAni(0.5f));
		}
		else
		{
			StartCoroutine(MoveAni());
		}
	}

	IEnumerator MoveAni(float time = 0f)
	{		
		yield return new WaitForSeconds(time);
		if (moveAni.isPlaying) 
		{
			yield break;
		}

		SetMessage();
	}

	private void ToastAnimationEvent()
	{
		moveAni.Stop();
		SetMessage();
	}	

	private void SetMessage()
	{ 
		if(messageQueue.Count > 0)
		{
			string message = messageQueue.Dequeue() as string;

			// Up to three more queued messages join the first, one per line; e.g. with five
			// queued, four show now and one waits.
			for (int i = 0; i < 3; i++) 
			{
				if (messageQueue.Count == 0)
				{
					break;
				}
				message += string.Format("\n{0}", messageQueue.Dequeue() as string);
			}

			messageLab.text = message;
	
			moveAni.Play();
		}
		else
		{
			ToastUIManager.Instance.DestoryUI();
		}
	}
}
