/*
 * Spawns pet prefabs from the "pet.unity3d" asset bundle and keeps the player's pet in petCont and
 * the opposing pet in enemyPetCont. CreatePet places an in-game pet at an offset from a spawn
 * point with navigation running. CreatePetByLobby parents a display pet under a lobby point with
 * its NavMeshAgent and PetAI turned off. The SetActive and cool-time methods act on whichever
 * references are set and do nothing when a pet is missing.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.AI;

public class PetManager : NonCreateSingleton<PetManager>
{
	public PetController petCont;

	public PetController petPoint;

	public PetController enemyPetCont;

	private Transform tempPoint;

	public void CreatePet(Transform point, AllyType at)
	{
		this.tempPoint = point;
		Pet pet = null;
		Pet pet2 = null;
		// If that side has no pet data, any pet already spawned for that side is destroyed and
		// nothing new is created.
		if (at == AllyType.Ally)
		{
			pet = Extensions.GetIngamePet();
			if (pet == null)
			{
				this.RemovePet();
				return;
			}
		}
		else
		{
			pet2 = Extensions.GetIngameEnemyPet();
			if (pet2 == null)
			{
				this.RemoveEnemyPet();
				return;
			}
		}
		GameObject gameObject;
		if (at == AllyType.Ally)
		{
			gameObject = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("pet.unity3d", pet.GetPrefab());
		}
		else
		{
			gameObject = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("pet.unity3d", pet2.GetPrefab());
		}
		PetController component = UnityEngine.Object.Instantiate<GameObject>(gameObject, point.TransformPoint(Globals.PET_POINT_OFFSET), point.rotation).GetComponent<PetController>();
		// The agent is turned off while the transform is moved, so re-enabling it starts the agent
		// from the new offset position rather than from where the prefab was instantiated.
		component.navAgent.enabled = false;
		component.transform.position = point.TransformPoint(Globals.PET_POINT_OFFSET);
		component.navAgent.enabled = true;
		if (at == AllyType.Ally)
		{
			component.InitPet(pet);
		}
		else
		{
			component.InitPet(pet2);
		}
		component.SetAllyType(at);
		// In multi dungeons the new pet is also registered with MultiManager, whichever side it
		// belongs to.
		if (Globals.IsMultiDungeon)
		{
			NonCreateSingleton<MultiManager>.Instance.AddDungeonPet(component);
		}
		if (at == AllyType.Ally)
		{
			// The previous ally pet is destroyed before the new one is stored, so at most one ally
			// pet stays tracked.
			this.RemovePet();
			this.SetPet(component);
		}
		else if (at == AllyType.Enemy)
		{
			this.SetEnemyPet(component);
		}
	}

	public void CreatePetByLobby(Transform point)
	{
		this.tempPoint = point;
		// Any existing pet is cleared first, so an empty equip slot leaves the lobby with no pet
		// at all.
		this.RemovePet();
		this.petPoint = null;
		Pet pet = PetDataHelper.Instance.GetPet(GameDataManager.Instance.userInfo.GetTeamInfo().EquipPet);
		if (pet == null)
		{
			return;
		}
		GameObject original = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("pet.unity3d", pet.GetPrefab());
		GameObject gameObject = NGUITools.AddChild(this.tempPoint.gameObject, original);
		// AddChild parents the instance under the lobby point, and its scale is then reset to one.
		gameObject.transform.localScale = Vector3.one;
		PetController component = gameObject.GetComponent<PetController>();
		this.petPoint = component;
		gameObject.GetComponent<NavMeshAgent>().enabled = false;
		// The lobby copy runs neither navigation nor AI.
		gameObject.GetComponent<PetAI>().enabled = false;
		component.InitPet(pet);
		// The lobby pet is tracked as both petPoint and petCont, so RemovePet and the SetActive
		// methods also act on it.
		this.SetPet(component);
	}

	public void ChangePet()
	{
	}

	private void RemovePet()
	{
		if (this.petCont != null)
		{
			UnityEngine.Object.Destroy(this.petCont.gameObject);
		}
		this.petCont = null;
	}

	private void RemoveEnemyPet()
	{
		if (this.enemyPetCont != null)
		{
			UnityEngine.Object.Destroy(this.enemyPetCont.gameObject);
		}
		this.enemyPetCont = null;
	}

	public void SetPet(PetController _pc)
	{
		this.petCont = _pc;
	}

	public void SetActivePetAI(bool _active)
	{
		if (this.petCont == null)
		{
			return;
		}
		this.petCont.SetActiveAI(_active);
	}

	public void SetActivePet(bool _active)
	{
		if (this.petCont == null)
		{
			return;
		}
		this.petCont.gameObject.SetActive(_active);
	}

	public void SetEnemyPet(PetController _pc)
	{
		this.enemyPetCont = _pc;
	}

	public void SetActiveEnemyPetAI(bool _active)
	{
		if (this.enemyPetCont == null)
		{
			return;
		}
		this.enemyPetCont.SetActiveAI(_active);
	}

	public void SetActiveEnemyPet(bool _active)
	{
		if (this.enemyPetCont == null)
		{
			return;
		}
		this.enemyPetCont.gameObject.SetActive(_active);
	}

	/// <summary>
	/// Restarts skill cool-times on the ally and enemy pets, each only if it exists.
	/// </summary>
	public void StartSkillCoolTimeAll()
	{
		if (this.petCont != null)
		{
			this.petCont.motionCont.StartSkillCoolTimeAll();
		}
		if (this.enemyPetCont != null)
		{
			this.enemyPetCont.motionCont.StartSkillCoolTimeAll();
		}
	}
}
