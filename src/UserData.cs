using UnityEngine;

/// <summary>
/// 游戏会话类型
/// </summary>
public enum GameType
{   
	/// <summary>
	/// 自动游戏
	/// </summary>
	Auto,
	/// <summary>
	/// 好友游戏
	/// </summary>
	Friend,
	/// <summary>
	/// 家务
	/// </summary>
	Housework,
	/// <summary>
	/// 充值
	/// </summary>
	Pay,
	/// <summary>
	/// 厮杀
	/// </summary>
	Dispute
}

/// <summary>
/// 星光开始过程类型
/// </summary>
public enum StarSliceEngineState
{ 
	/// <summary>
	/// 星滴一般开始
	/// </summary>
	StarSliceStart,
	/// <summary>
	/// 星滴大屠杀开始
	/// </summary>
	StarSliceCarnageStart,
	/// <summary>
	/// 星滴大屠杀结束
	/// </summary>
	StarSliceCarnageStop,
	/// <summary>
	/// 星滴等待
	/// </summary>
	StarSlice,
	/// <summary>
	/// 单词移动
	/// </summary>
	StarSliceWord,
	/// <summary>
	/// 单词输出接过
	/// </summary>
	StarSliceResult,
	/// <summary>
	/// 星滴结束
	/// </summary>
	StarSliceStop
}

/// <summary>
/// 昆虫对决游戏模式
/// </summary>
public enum InsectsWarMode
{ 
	/// <summary>
	/// 一般模式 无货币奖励
	/// </summary>
	Ordinary,
	/// <summary>
	/// 试炼模式 系统计算竞技参数
	/// </summary>
	TrialsMode,
	/// <summary>
	/// 挑战模式 玩家可以挑战等级或者都的玩家或者npc
	/// </summary>
	Challenge,
	/// <summary>
	/// 竞技模式 玩家必须输入自己的对决参数
	/// </summary>
	Athletics,
	/// <summary>
	/// 击剑模式 加大对决速度
	/// </summary>
	Swordfight,
	/// <summary>
	/// F1金砂模式 游戏中自动加入天出现的事件
	/// </summary>
	MacheteMonster,
	/// <summary>
	/// 屠杀模式 无需对决 游戏中有大量的普通士兵rap不停进攻
	/// </summary>
	Carnage
	
}

/// <summary>
/// 星滴携带星星类型
/// </summary>
public enum StarType
{ 
	/// <summary>
	/// 蓝星
	/// </summary>
	BlueStar,
	/// <summary>
	/// 红星
	/// </summary>
	RedStar,
	/// <summary>
	/// 绿星
	/// </summary>
	GreenStar,
	/// <summary>
	/// 紫星
	/// </summary>
	PurpleStar,
	/// <summary>
	/// 变色星
	/// </summary>
	CircleStar,
	/// <summary>
	/// 无
	/// </summary>
	None,
	/// <summary>
	/// 蓝炸弹
	/// </summary>
	BlueBomb,
	/// <summary>
	/// 红炸弹
	/// </summary>
	RedBomb,
	/// <summary>
	/// 绿炸弹
	/// </summary>
	GreenBomb,
	/// <summary>
	/// 紫炸弹
	/// </summary>
	PurpleBomb

}

/// <summary>
/// 头衔类型
/// </summary>
public enum DesignationsType
{
	/// <summary>
	/// 无
	/// </summary>
	DT000 = 0,
	/// <summary>
	/// 水深火热
	/// </summary>
	DT001,
	/// <summary>
	/// 地底八万里
	/// </summary>
	DT002,
	/// <summary>
	/// 顶天立地
	/// </summary>
	DT003,
	/// <summary>
	/// 指日可待
	/// </summary>
	DT004,
	/// <summary>
	/// 气冲斗牛
	/// </summary>
	DT005,
	/// <summary>
	/// 蜚声中外
	/// </summary>
	DT006,
	/// <summary>
	/// 独树一帜
	/// </summary>
	DT007,
	/// <summary>
	/// 堪称一绝
	/// </summary>
	DT008,
	/// <summary>
	/// 秀色可餐
	/// </summary>
	DT009,
	/// <summary>
	/// 珠光宝气
	/// </summary>
	DT010,
	/// <summary>
	/// 黄金地段
	/// </summary>
	DT011,
	/// <summary>
	/// 完璧归赵
	/// </summary>
	DT012,
	/// <summary>
	/// 杯弓蛇影
	/// </summary>
	DT013,
	/// <summary>
	/// 沙石俱下
	/// </summary>
	DT014,
	/// <summary>
	/// 水乳交融
	/// </summary>
	DT015,
	/// <summary>
	/// 瓜剖豆分
	/// </summary>
	DT016,
	/// <summary>
	/// 道路以目
	/// </summary>
	DT017
}
