/*
 * Keeps a public list of global buffs in a singleton.
 */
using System.Collections.Generic;

public class GlobalBuffManager : NonCreateSingleton<GlobalBuffManager> {
	public List<GlobalBuffInfo> globalBuffList = new List<GlobalBuffInfo>();
}
