/*
 * Routes Android runtime permission checks through an AndroidPermission instance and reports a
 * yes/no answer to one stored callback. Start creates the instance and wires its five events.
 * CheckPermission and CheckPermissions then store the callback and the needed names in shared
 * fields and start the platform request, and the event handlers read those fields when the answer
 * arrives. Because the fields are shared, a new check replaces the callback and the needed list of
 * any earlier check that is still pending.
 */
using System;
using UnityEngine;

public class PermissionManager : NonCreateSingleton<PermissionManager>
{
	public enum PermissionType
	{
		SINGLE_PERMISSION,
		MULTIPLE_PERMISSION
	}

	public AndroidPermission Permission;

	private string permission;

	private string[] permissions;

	private string[] needPermissions;

	public Action<bool> OnResult;

	private void Start()
	{
		// The guard skips creation and event wiring when Permission is already set, so handlers
		// are not attached twice.
		if (this.Permission == null)
		{
			this.Permission = new AndroidPermission();
			this.Permission.Init();
			this.Permission.OnCheckExplainAction += new Action<CheckEventArgs>(this.OnCheckExplain);
			this.Permission.OnCheckNonExplainAction += new Action<CheckEventArgs>(this.OnCheckNonExplain);
			this.Permission.OnCheckAlreadyAction += new Action<CheckEventArgs>(this.OnCheckAlready);
			this.Permission.OnCheckFailedAction += new Action<ErrorEventArgs>(this.OnCheckFailed);
			this.Permission.OnResultAction += new Action<ResultEventArgs>(this.OnRequestResult);
		}
	}

	/// <summary>
	/// The method does nothing for a null or empty name or before Start has created Permission, and
	/// in that case OnResult is never called.
	/// </summary>
	public void CheckPermission(string permission, Action<bool> OnResult)
	{
		if (this.Permission != null && !string.IsNullOrEmpty(permission))
		{
			this.needPermissions = new string[]
			{
				permission
			};
			this.OnResult = OnResult;
			this.permission = permission;
			// Request code 0 is used for the single-permission path, and 1 for the batch request
			// below.
			this.Permission.CheckPermission(permission, 0);
		}
	}

	public void CheckPermissions(string[] permission, Action<bool> OnResult)
	{
		if (this.Permission != null && this.Permission != null)
		{
			// Asks which requested names are currently denied; a null answer is treated like an
			// empty one and reports granted at once.
			string[] array = this.Permission.DeninedPermissions(permission);
			if (array != null)
			{
				this.permissions = permission;
				this.needPermissions = null;
				// The full requested list, not only the denied subset, becomes needPermissions for
				// the match in OnRequestResult.
				this.needPermissions = permission;
				this.OnResult = OnResult;
				if (array.Length <= 0)
				{
					// With nothing denied, the callback fires synchronously, before this method
					// returns.
					OnResult(true);
				}
				else
				{
					this.Permission.RequestPermissions(array, 1);
				}
			}
			else
			{
				OnResult(true);
			}
		}
	}

	private void OnCheckExplain(CheckEventArgs args)
	{
		if (this.Permission != null)
		{
			// Uses the name stored by the latest CheckPermission call rather than the event's own
			// name.
			this.Permission.ShowDialog(this.permission, 0, "Request Permission", "Need allow permission.");
		}
	}

	private void OnCheckNonExplain(CheckEventArgs args)
	{
		if (this.Permission != null)
		{
			// Here the title is built from the event's permission name instead of the stored one.
			this.Permission.ShowDialog(args.permission, 0, "Request" + args.permission, "Need allow permission.");
		}
	}

	private void OnCheckAlready(CheckEventArgs args)
	{
		if (this.OnResult != null)
		{
			this.OnResult(true);
		}
	}

	private void OnCheckFailed(ErrorEventArgs errArgs)
	{
		if (this.OnResult != null)
		{
			this.OnResult(true);
		}
	}

	/// <summary>
	/// Fails only if a denied entry matches a needed permission; with nothing denied, OnResult
	/// reports granted.
	/// </summary>
	private void OnRequestResult(ResultEventArgs args)
	{
		if (args.denined.Length > 0)
		{
			bool flag = false;
			for (int i = 0; i < args.denined.Length; i++)
			{
				// Ends the outer loop once a match is found, because the inner break only leaves
				// the inner loop; for example, denied {A} and needed {B, A} match at j = 1.
				if (flag)
				{
					break;
				}
				for (int j = 0; j < this.needPermissions.Length; j++)
				{
					if (args.denined[i] == this.needPermissions[j])
					{
						flag = true;
						break;
					}
				}
			}
			if (this.OnResult != null)
			{
				if (flag)
				{
					this.OnResult(false);
				}
				else
				{
					this.OnResult(true);
				}
			}
		}
		else if (this.OnResult != null)
		{
			this.OnResult(true);
		}
	}
}
