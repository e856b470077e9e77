using UnityEngine;
/// <summary>
/// One draw table. Every array except itemCount holds running totals compared against a 0..99 roll.
/// </summary>
public class Lottery
{
	public int ID;

	public int[] contentChance = new int[6]; // type 별 확률 백분율로 그라데이션.
	public int[,] gradeChance = new int[4, 6]; // type < 4 즉 Hero,Pet,Equipment,Relic 에 대한 등급 백분율로 그라데이션.
	public int[] pieceChance = new int[6]; //조각인지 확률 백분율로 그라데이션.
	public int[,] countChance = new int[2, 6]; //0 : piece, 1: 1개 체크 백분율로 그라데이션.
	public int[] itemCount = new int[6];
}

public class LotteryInfo
{
	public int itemIndex; // 보여줄 리소스
	public int grade; // 보여줄 등급
	public int type; // 보여줄 설명
	public bool isPiece;
	public int count;
	public bool isGoodPoint;

	public Script.Data.Enum.LotteryType lotteryType;
    public int summonCount;
}
