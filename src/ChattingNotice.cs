using System;

public class ChattingNotice
{
    /// <summary>
    /// true uses the event's own texts and rewards; false reads them from EventContents.json
    /// ClientData.
    /// </summary>
    public bool isEvent; // 이벤트(언어값, 보상값은 이벤트대로), 아니면EventContents.json ClientData를 사용한다.

    public int titleKey; // 언어키
    public string title; // 텍스트
    public int descKey; // 언어키
    public string desc; // 텍스트
    public DateTime endDate; // 종료일
    public int value; // value(데일리던젼, 위크던전 value값)
    /// <summary>
    /// One key is picked in turn from two random texts.
    /// </summary>
    public int messageKey; // 차례대로 1개씩 두개 랜덤
    public string message; // 랜덤선택된 텍스트
}
