/*
 * Defines the result codes a server response can carry, each a byte value paired with a text.
 * Every instance registers itself in a static lookup table when constructed, so getCode maps a
 * received byte back to the shared instance and getValue gives the byte to compare or send.
 * Display text comes from LocalizationData keyed by the byte, not from the stored text.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReturnCode
{
    /// <summary>
    /// Must stay above every code field: static initializers run in textual order, so moving it
    /// below them would leave it null when the first constructor calls Add, and the type would fail
    /// to initialize.
    /// </summary>
    private static Dictionary<byte, ReturnCode> ReturnCodeTable = new Dictionary<byte, ReturnCode>();

    /// <summary>
    /// Each value is a unique byte; SUCCESS is 1 and FAILED is 0, so a zero byte from the server
    /// maps to FAILED.
    /// </summary>
    public static ReturnCode SUCCESS = new ReturnCode(1, "SUCCESS");
    public static ReturnCode FAILED = new ReturnCode(0, "FAILED");
    public static ReturnCode UnknownError = new ReturnCode(2, "알수없는 에러입니다.");
    public static ReturnCode InvalidAccountInfo = new ReturnCode(3, "올바른 계정 정보가 아닙니다.");
    public static ReturnCode SERVER_IS_BUSY = new ReturnCode(4, "서버가 준비중입니다. 잠시 후 다시 시도해 주십시오.");
    public static ReturnCode USER_IS_BANNED = new ReturnCode(5, "User is Banned");

    public static ReturnCode Invaild_User = new ReturnCode(6, "인증을 받지 않은 유저입니다.");
    public static ReturnCode Auth_Timeover = new ReturnCode(7, "다시 인증을 받아야 합니다..");
    public static ReturnCode DUPLICATION_LOGIN = new ReturnCode(8, "로그인 중복.");

    public static ReturnCode NOTENOUGH_PRESTAGELEVEL = new ReturnCode(9, "이전 스테이지를 완료하지 않았습니다.");
    public static ReturnCode NOTENOUGHT_TICKET = new ReturnCode(10, "들어가기 위한 자원이 부족합니다.");
    public static ReturnCode NOT_AVAILABLE_YET = new ReturnCode(11, "행동에 필요한 대기시간이 아직 남아있습니다.");
    public static ReturnCode INFORMATION_NOT_CHANGED = new ReturnCode(12, "바꾸려는 정보가 현재와 동일합니다.");

    public static ReturnCode NOT_APPROPRIATE_DATA = new ReturnCode(13, "올바른 데이터가 아닙니다.");

    public static ReturnCode ALREADY_EXIST = new ReturnCode(14, "중복되었습니다.");
    public static ReturnCode NOT_ENOUGHT_CLEAR_STAGE = new ReturnCode(15, "스테이지 클리어 안함.");
    /// <summary>
    /// EXPIRED (17) is declared before NOT_ENOUGHT_GRADE (16); declaration order only changes
    /// registration order, and lookups rely only on each value being unique.
    /// </summary>
    public static ReturnCode EXPIRED = new ReturnCode(17, "만료되었습니다.");
    public static ReturnCode NOT_ENOUGHT_GRADE = new ReturnCode(16, "등급이 너무 낮습니다.");
    public static ReturnCode NOT_ENOUGHT_ITEM = new ReturnCode(18, "아이템 수량이 모자랍니다.");
    public static ReturnCode NOT_POSSIBLE_ANYMORE = new ReturnCode(19, "모두 소모했습니다.");


    public static ReturnCode NOT_ENOUGHT_RUBY = new ReturnCode(20, "루비가 충분하지 않습니다.");
    public static ReturnCode NOT_ENOUGHT_RESOURCE = new ReturnCode(21, "자원이 충분하지 않습니다.");
    public static ReturnCode NOT_ENOGUHT_NUM = new ReturnCode(22, "횟수가 충분하지 않습니다.");

    public static ReturnCode NAME_ALREADY_EXIST = new ReturnCode(23, "이름이 이미 사용중입니다.");

    public static ReturnCode NEED_UPDATE_VERSION = new ReturnCode(24, "최신 버전으로 업데이트 해주세요.");

    public static ReturnCode NOT_PROGRESS = new ReturnCode(25, "현재 진행중이 아니다.");

    public static ReturnCode ENEMY_ALREADY_BATTLE = new ReturnCode(26, "상대방이 이미 전투중이다.");
    public static ReturnCode NOT_FOUND_ENEMY = new ReturnCode(27, "대결 가능한 상대가 없다.");
    public static ReturnCode ALREADY_GET_REWARD = new ReturnCode(28, "이미 보상을 받았다.");
    public static ReturnCode NOT_PERMISSION = new ReturnCode(29, "권한이 없다.");
    
    public static ReturnCode NOT_POSSIBLE_JOIN_MEMBER = new ReturnCode(30, "길드인원초가");
    public static ReturnCode NOT_EXIT_GUILD = new ReturnCode(31,"길드원이 남아있어 탈퇴 불가능");
    public static ReturnCode GUILD_INFO_CHANGED = new ReturnCode(32,"길드정보가 바뀌었다.");
    public static ReturnCode DUPLICATION_GUILD_JOIN_REQUEST = new ReturnCode(33,"가입신청 중복.");
    public static ReturnCode DUPLICATION_FRIEND_REQUEST = new ReturnCode(34, "친구 신청 중복.");
    public static ReturnCode FRIEND_COUNT_MAX = new ReturnCode(35, "친구 목록 초과.");
    public static ReturnCode FRIEND_REQUEST_COUNT_MAX = new ReturnCode(36, "친구 요청 초과.");
    public static ReturnCode OTHER_USER_WAIT = new ReturnCode(37, "다른유저를 기다리는 중");

    public static ReturnCode SEND_WISPER_CHAT_FAIL = new ReturnCode(38, "귓속말 보내기 실패");
    public static ReturnCode NOT_FOUND_USER = new ReturnCode(39, "계정 없음");
    public static ReturnCode NOT_FIND_GUILDROOM = new ReturnCode(40, "길드룸 입장 실패");

    public static ReturnCode MAX_HERO_COUNT = new ReturnCode(41, "영웅 초과");
    public static ReturnCode MAX_PET_COUNT = new ReturnCode(42, "펫 초과");
    public static ReturnCode MAX_EQUIPMENT_COUNT = new ReturnCode(43, "장비 초과");

    public static ReturnCode PET_MAX_GROWTH = new ReturnCode(44, "펫 성장도 최대");
    public static ReturnCode NOT_ENOGUHT_PET_GROWTH = new ReturnCode(45, "펫 성장도 부족");
    public static ReturnCode NOT_ENOUGHT_BATTLE_POINT = new ReturnCode(46, "전투력 부족");
    public static ReturnCode NOT_ENOUGHT_TRANSCED = new ReturnCode(47, "초월이 너무 낮습니다.");

    public static ReturnCode NOT_FOUND_FRIEND = new ReturnCode(48, "친구가 접속중이 아니다.");
    public static ReturnCode FAILED_JOIN_FRIEND_ROOM = new ReturnCode(49, "친구 방 입장 실패");

    public static ReturnCode DIAFUND_ALREADY_PAYMENT = new ReturnCode(50, "루비펀드 1번 결재했음");
    public static ReturnCode DIAFUND_LOW_LEVEL = new ReturnCode(51, "플레이어 레벨이 낮음");
    public static ReturnCode DIAFUND_RECEIVE_REWARD = new ReturnCode(52, "루비펀드 보상 받았음");
    public static ReturnCode DIAFUND_NOT_PAYMENT = new ReturnCode(53, "루비펀드 결재안함");
    public static ReturnCode NOT_FIRST_PAYMENT = new ReturnCode(54, "최초 결재안함");
    public static ReturnCode FIRST_PAYMENT_RECEIVE_REWARD = new ReturnCode(55, "최초 결재 보상 받음");
    public static ReturnCode NOT_POSSIBLE_BUY = new ReturnCode(56, "구매 횟수 초과");
    public static ReturnCode NOT_ENOGUHT_GASHA_GAUGE = new ReturnCode(57, "소환게이지부족");
    public static ReturnCode MAX_HERO_TRANSCED_LEVEL = new ReturnCode(58, "영웅레벨초월초과");
    public static ReturnCode NOT_ENOUGHT_HERO_TRANSCED_LEVEL = new ReturnCode(59, "영웅 초월 부족");
    public static ReturnCode MAX_HERO_SKILL = new ReturnCode(60, "영웅 스킬 레벨 초과");
    public static ReturnCode MAX_HERO_UPGRADE = new ReturnCode(61, "영웅 강화 초과");
    public static ReturnCode NOT_CLEAR_QUEST = new ReturnCode(62, "완료 되지 않은 퀘스트");

    public static ReturnCode CHANGE_CHAPTER_OCCUPATION_INFO = new ReturnCode(63, "챕터 점령자 정보 변경");

    public static ReturnCode NOT_ENOUGHT_SLOT = new ReturnCode(64, "슬롯이 부족합니다");
    public static ReturnCode MOVE_SERVER_IS_BUSY = new ReturnCode(65, "이동하는 서버가 혼잡하다");

    public static ReturnCode FRIEND_INVITE_TIMEOVER = new ReturnCode(66, "친구 초대 시간이 남았다");
    public static ReturnCode NOT_ENOUGHT_LEVEL = new ReturnCode(67, "레벨부족");
    /// <summary>
    /// Codes run without gaps from 0 to 70; a received byte of 71 or more has no entry, and getCode
    /// throws for it.
    /// </summary>
    public static ReturnCode WORLD_BOSS_CALC = new ReturnCode(68, "월드보스 정산");
    public static ReturnCode PVP_CALC = new ReturnCode(69, "PVP 랭킹정산");
    public static ReturnCode GUILD_CALC = new ReturnCode(70, "길드 정산");

    /// <summary>
    /// Stored with each code but not used by ToString, which goes through localization instead.
    /// </summary>
    public string text;

    protected byte value;

    /// <summary>
    /// Public, so any new instance also joins the table; reusing an existing byte makes Add throw
    /// ArgumentException, which inside a static field initializer surfaces as a
    /// TypeInitializationException on first use of ReturnCode.
    /// </summary>
    public ReturnCode(int value, string text)
    {
        this.text = text;
        // The int is narrowed to a byte without a range check, so 256 would become 0 and collide
        // with FAILED.
        this.value = (byte)value;
        ReturnCodeTable.Add(this.value, this);
    }

    public override string ToString()
    {
        // The lookup key is the byte, e.g. NAME_ALREADY_EXIST asks for key 23; the text field
        // plays no part.
        return LocalizationData.Instance.GetServerKeyWord(value);
    }

    /// <summary>
    /// Codes with equal values are the same instance, since getCode returns the one object
    /// registered for that byte.
    /// </summary>
    public byte getValue()
    {
        return value;
    }

    public static ReturnCode getCode(byte value)
    {
        // The Dictionary indexer throws KeyNotFoundException for an unregistered byte rather than
        // returning null.
        return ReturnCodeTable[value];
    }
}
