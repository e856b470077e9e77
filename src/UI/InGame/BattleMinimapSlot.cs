/*
 * Draws the open-world minimap inside the battle window. Init finds the widgets and, only in
 * OpenWorld, loads the dungeon's map texture and shows the map. Each frame while shown, the map is
 * shifted around the main hero, the hero's marker is placed and rotated, and every other marker is
 * hidden and then re-enabled for each registered IDrawMinimap of its type, up to the sprite pool
 * size. The zoom and alpha steps are static and changed by the button handlers, which reapply them
 * through Invalidate_Size and Invalidate_Alpha.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.InGame
{
	/// <summary>
	/// 미니맵 슬롯
	/// 베틀 윈도우 내에 미니맵 내용을 그려줍니다.
	/// </summary>
	public class BattleMinimapSlot : MonoBehaviour
	{
		public enum MinimapAlphaStep { Opacity, Transparent1, Transparent2, Transparent3 }
		public enum MinimapSizeStep { Near, Middle, Far, VeryFar }

		/// <summary>
		/// These steps are static, so every instance shares them and a newly created minimap starts
		/// at the last chosen step. alphaStep starts at Opacity, its first value.
		/// </summary>
		static MinimapAlphaStep alphaStep;
		static MinimapSizeStep sizeStep = MinimapSizeStep.Middle;

		GameObject minimapObj;

		UILabel alphaLab;
		UILabel alphaUpLab;
		UILabel alphaDownLab;
		UISprite sizeUpSpr;
		UISprite sizeDownSpr;

		UITexture minimapTex;
		Transform minimapTran;
		Transform mePointTran;
		UISprite openworldBossPointSpr;
		UISprite[] partyPointSpr = new UISprite[3];
		UISprite[] eliteMonsterPointSpr = new UISprite[5];
		UISprite[] npcPointSpr = new UISprite[4];

		public bool onMinimap { get; private set; }

		/// <summary>
		/// These three arrays are indexed by the enum values and must keep their order and a length
		/// of four. MINIMAP_SIZE_STEPS is the map texture's side in pixels: Near gives a 1000-pixel
		/// map and VeryFar a 200-pixel one.
		/// </summary>
		readonly int[] MINIMAP_SIZE_STEPS = { 1000, 700, 400, 200 };
		readonly float[] MINIMAP_ALPHA_STEPS = { 1.0f, 0.8f, 0.6f, 0.4f };
		readonly string[] MINIMAP_ALPHA_STRS = { "100%", "80%", "60%", "40%" };

		readonly Vector3 DUMMY_POINT_POS = new Vector3(-1000, -1000, 0);	// 더미 위치

		readonly Color MINIMAP_ALPHA_ENABLE_COLOR = new Color(0.0f, 1.0f, 0.5019608f);
		readonly Color MINIMAP_ALPHA_DISABLE_COLOR = new Color(0.09803922f, 0.2f, 0.14901961f);

		readonly string SIZE_UP_ON_SPRITENAME = "ui_icon_plus_on";
		readonly string SIZE_UP_OFF_SPRITENAME = "ui_icon_plus_off";
		readonly string SIZE_DOWN_ON_SPRITENAME = "ui_icon_minus_on";
		readonly string SIZE_DOWN_OFF_SPRITENAME = "ui_icon_minus_off";

		List<IDrawMinimap> drawList = new List<IDrawMinimap>();

		public void Init()
		{
			Transform tran = this.transform;
			minimapObj = gameObject;

			alphaLab = tran.Find("AlphaButton/Label").GetComponent<UILabel>();
			alphaUpLab = tran.Find("AlphaButton/Up").GetComponent<UILabel>();
			alphaDownLab = tran.Find("AlphaButton/Down").GetComponent<UILabel>();
			sizeUpSpr = tran.Find("SizeUpButton/Icon").GetComponent<UISprite>();
			sizeDownSpr = tran.Find("SizeDownButton/Icon").GetComponent<UISprite>();

			minimapTex = tran.Find("Panel/Map").GetComponent<UITexture>();
			minimapTran = minimapTex.transform;
			mePointTran = tran.Find("Panel/Map/Me");
			openworldBossPointSpr = tran.Find("Panel/Map/Boss").GetComponent<UISprite>();
			for (int i = 0; i < 3; ++i)
			{
				partyPointSpr[i] = tran.Find(string.Format("Panel/Map/Party{0}", i)).GetComponent<UISprite>();
			}
			for (int i = 0; i < 5; ++i)
			{
				eliteMonsterPointSpr[i] = tran.Find(string.Format("Panel/Map/EliteMonster{0}", i)).GetComponent<UISprite>();
			}
			for (int i = 0; i < 4; ++i)
			{
				npcPointSpr[i] = tran.Find(string.Format("Panel/Map/NPC{0}", i)).GetComponent<UISprite>();
			}

			if (Extensions.InGameType == E_InGameType.OpenWorld)
			{
				SetActiveMinimap(true);

				// The texture is chosen by dungeon ID. A missing texture is logged but still
				// assigned.
				var tex = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("minimap_{0}", GameManager.Instance.dungeonInfo.ID));
				if (tex == null) Debug.LogError(string.Format("미니맵이 존재하지 않습니다. (씬 이름={0})", GameManager.Instance.CurrentScene));
				minimapTex.mainTexture = tex;

				Invalidate_Size();
				Invalidate_Alpha();
			}
			else
			{
				SetActiveMinimap(false);
			}
		}

		public void AddDrawItem(IDrawMinimap item)
		{
			// The Contains check keeps each item, by Equals, in the list once.
			if (!drawList.Contains(item))
			{
				drawList.Add(item);
			}
		}

		public void RemoveDrawItem(IDrawMinimap item)
		{
			if (drawList.Contains(item))
			{
				drawList.Remove(item);
			}
		}

		public void RemoveAllOtherScene()
		{
			// The list is copied first so that removing items does not shift the indices of the
			// loop walking it.
			IDrawMinimap[] arr = new IDrawMinimap[drawList.Count];
			for (int i = 0; i < arr.Length; ++i)
			{
				arr[i] = drawList[i];
			}

			for (int i = 0; i < arr.Length; ++i)
			{
				IDrawMinimap item = arr[i];
				if (!item.DrawMinimapSameScene)
				{
					drawList.Remove(item);
				}
			}
		}

		void Update()
		{
			if (onMinimap)
			{
				Invalidate_Minimap();
			}
		}

		void Invalidate_Minimap()
		{
			Transform tran = NonCreateSingleton<HeroManager>.Instance.GetMainHeroTran(false, true);
			// Nothing is updated while there is no main hero or no SceneManager.
			if (tran != null && SceneManager.IsInstance)
			{
				int size = MINIMAP_SIZE_STEPS[(int)sizeStep];
				// The map is shifted opposite the hero so the hero sits near the centre, and the
				// shift is clamped to keep the texture's edge in view. For example, size 700 gives
				// a limit of 250, so a hero at x 300 moves the map by -250, not -300.
				int limit = size / 2 - 100;

				Vector2 mePos = SceneManager.Instance.GetMinimapTargetPos(tran, size);
				Vector2 mapPos = Vector2.zero;
				mapPos.x = Mathf.Clamp(-mePos.x, -limit, limit);
				mapPos.y = Mathf.Clamp(-mePos.y, -limit, limit);

				float rotation = tran.localRotation.eulerAngles.y;
				mePointTran.localPosition = mePos;
				// The world yaw is negated because a positive UI z-rotation turns
				// counter-clockwise.
				mePointTran.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));
				minimapTran.localPosition = mapPos;
				
				// Every marker is hidden each frame, so an item removed from drawList loses its
				// marker on the next frame.
				openworldBossPointSpr.enabled = false;

				for (int i = 0; i < partyPointSpr.Length; ++i)
				{
					partyPointSpr[i].enabled = false;
				}

				for (int i = 0; i < eliteMonsterPointSpr.Length; ++i)
				{
					eliteMonsterPointSpr[i].enabled = false;
				}

				for (int i = 0; i < npcPointSpr.Length; ++i)
				{
					npcPointSpr[i].enabled = false;
				}

				int partyCount = 0;
				int eliteCount = 0;
				int npcCount = 0;
				IDrawMinimap draw = null;
				for (int i = 0; i < drawList.Count; ++i)
				{
					draw = drawList[i];
					switch (draw.DrawMinimapType)
					{
						// The pools hold three party markers, five elite markers and four NPC
						// markers.
						case DrawMinimapType.Party:
							// Party items beyond the three markers are counted but not drawn.
							if (partyPointSpr.Length > partyCount)
							{
								partyPointSpr[partyCount].enabled = true;
								Invalidate_MinimapItem(draw, partyPointSpr[partyCount].transform, size);
							}
							partyCount++;
							break;
						case DrawMinimapType.EliteMonster:
							if (eliteMonsterPointSpr.Length > eliteCount)
							{
								eliteMonsterPointSpr[eliteCount].enabled = true;
								Invalidate_MinimapItem(draw, eliteMonsterPointSpr[eliteCount].transform, size);
							}
							eliteCount++;
							break;
						// There is a single boss sprite, so when several boss items exist, the
						// last one in the list sets its position.
						case DrawMinimapType.OpenWorldBoss:
							openworldBossPointSpr.enabled = true;
							Invalidate_MinimapItem(draw, openworldBossPointSpr.transform, size);
							break;
						case DrawMinimapType.NPC:
							if (npcPointSpr.Length > npcCount)
							{
								npcPointSpr[npcCount].enabled = true;
								Invalidate_MinimapItem(draw, npcPointSpr[npcCount].transform, size);
							}
							npcCount++;
							break;
					}
				}
			}
		}

		void Invalidate_MinimapItem(IDrawMinimap draw, Transform tran, int size)
		{
			// Items use the same size as the hero's position, so they share the map's scale. The
			// markers live under Panel/Map and move with it.
			Vector2 pos = SceneManager.Instance.GetMinimapTargetPos(draw.DrawMinimapPos, size);
			tran.localPosition = pos;
		}

		public void SetActiveMinimap(bool active)
		{
			onMinimap = active;
			// Deactivating the GameObject also stops Update from running until it is shown again.
			minimapObj.SetActive(active);
		}

		void Invalidate_Size()
		{
			int index = (int)sizeStep;
			int size = MINIMAP_SIZE_STEPS[index];

			// The plus icon is greyed at Near (index 0), the largest map, and the minus icon at
			// VeryFar.
			sizeUpSpr.spriteName = (int)sizeStep == 0 ? SIZE_UP_OFF_SPRITENAME : SIZE_UP_ON_SPRITENAME;
			sizeDownSpr.spriteName = sizeStep == MinimapSizeStep.VeryFar ? SIZE_DOWN_OFF_SPRITENAME : SIZE_DOWN_ON_SPRITENAME;
			minimapTex.SetDimensions(size, size);
		}

		void Invalidate_Alpha()
		{
			int index = (int)alphaStep;
			minimapTex.alpha = MINIMAP_ALPHA_STEPS[index];
			alphaLab.text = MINIMAP_ALPHA_STRS[index];
			// The up label is greyed at full opacity and the down label at the lowest alpha,
			// matching the limits in AlphaUpButtonClick and AlphaDownButtonClick.
			alphaUpLab.color = (int)alphaStep == 0 ? MINIMAP_ALPHA_DISABLE_COLOR : MINIMAP_ALPHA_ENABLE_COLOR;
			alphaDownLab.color = alphaStep == MinimapAlphaStep.Transparent3 ? MINIMAP_ALPHA_DISABLE_COLOR : MINIMAP_ALPHA_ENABLE_COLOR;
		}

		public void SizeUpButtonClick()
		{
			// These bounds keep sizeStep inside the enum range that indexes MINIMAP_SIZE_STEPS.
			if ((int)sizeStep == 0) return;

			sizeStep = sizeStep - 1;
			Invalidate_Size();
		}

		public void SizeDownButtonClick()
		{
			if (sizeStep == MinimapSizeStep.VeryFar) return;

			sizeStep = sizeStep + 1;
			Invalidate_Size();
		}

		public void ChangeAlphaButtonClick()
		{
			// This button cycles: after Transparent3 it wraps back to Opacity, whereas the up and
			// down buttons stop at the ends.
			if (alphaStep == MinimapAlphaStep.Transparent3)
			{
				alphaStep = MinimapAlphaStep.Opacity;
			}
			else
			{
				alphaStep = alphaStep + 1;
			}
			Invalidate_Alpha();
		}

		public void AlphaUpButtonClick()
		{
			if ((int)alphaStep == 0) return;

			alphaStep = alphaStep - 1;
			Invalidate_Alpha();
		}

		public void AlphaDownButtonClick()
		{
			if (alphaStep == MinimapAlphaStep.Transparent3) return;

			alphaStep = alphaStep + 1;
			Invalidate_Alpha();
		}
	}
}
