/*
 * Enumerates the places an item can be obtained from, numbered 0 to 36 in declaration order, with
 * None as 0.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum E_GetPoint
    {
        None,
        Stage,
        StageDetail,
        Battle3,
        Battle6,
        Challenge_Daily,
        Challenge_Infinite,
        Challenge_Siege,
        Challenge_Day,
        Shop_Guild,
        Shop_Dungeon,
        Shop_Social,
        Shop_Fish,
        Shop_Equip,
        Shop_Cash,
        Shop_Carrot,
        Shop_Clover,
        Shop_Upgrade,
        Shop_Segel,
        Shop_Item,
        Fishing,
        Lottery,
        Change,
        Worldboss,
        Hero,
        WorldMap,
        Challenge,
        Mission_Daily,
        Mission_Weekly,
        Mission_Achive,
        Summon,
        Guild_Contriubute,
        Openworld_Quest,
        OpenWorld,
        Reputation,
        Dispatch,
        /// <summary>
        /// New members belong at the end, because inserting one earlier shifts every later value
        /// and changes what stored integers refer to.
        /// </summary>
        GuildDungeon,
    }
}
