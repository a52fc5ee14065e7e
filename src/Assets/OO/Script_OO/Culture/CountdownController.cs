/*
 * Five refresh countdowns run on shared static timers: Adv, EqStore, PrStore, SkStore and Tre.
 * StartCutDown sets each timer's interval and its saved elapsed seconds from the local player,
 * then calls SetTimeInitial. SetTimeInitial adds the time the game was closed, measured as server
 * time minus the recorded exit time. CutDownUpdate must then be called again and again; each
 * SetCountdown works out the seconds left from the game-start time of day. When no time is left,
 * it zeroes the timer and clears IsRefreshTime. ApplicationQuitSeconds turns the seconds left back
 * into elapsed seconds and writes them to the player record, so StartCutDown must run before the
 * other two.
 */
using UnityEngine;
using System;

namespace Assets.OO.Script_OO.Culture
{
	/// 定义单个计时器的数据结构.
	public class Countdown
	{
		/// 系统日期.
		public int curDay;
		/// <summary>
		/// Read only inside SetTimeInitial, where it is copied from SceneInfo.ServerTime.
		/// </summary>
		private DateTime ServerTime;
		/// <summary>
		/// Time of day the count is measured from; it is moved to the current time when a countdown
		/// runs out.
		/// </summary>
		public TimeSpan StartTime;
		// 任务开始时间
		private int TD_Hours;
		/// <summary>
		/// Hour, minute and second parts of the time since StartTime on the same day.
		/// </summary>
		private int TD_Minutes;
		private int TD_Seconds;
		// 临时存储已逝去时间
		
		private int CT_Hours;
		/// <summary>
		/// Hour, minute and second parts of the offline span; they are zeroed on refresh.
		/// </summary>
		private int CT_Minutes;
		private int CT_Seconds;
		// 临时存储休眠时间
		private TimeSpan SleepTime;
		// 休眠时间
		
		public int TotalSeconds;
		// 剩余时间（秒数）
		public int ConsumedSeconds;
		// 存档保存的任务已逝去时间（秒数）
		public int IntervalSeconds;
		// 计时间隔（秒数）
		public int SleepSeconds;
		// 游戏关闭之前的秒数
		public int SleepHour;
		// 游戏关闭之前的小时数
		public bool IsRefreshTime = true;
		// 状态机
		
		/// 初始化任务时间的方法.
		public void SetTimeInitial()
		{
			// StartTime and curDay must come from the same GameStartTime value so the same-day
			// test in SetCountdown lines up.
			Debug.Log(SceneInfo.GameStartTime);
			StartTime = SceneInfo.GameStartTime.TimeOfDay;
			
			curDay= SceneInfo.GameStartTime.Day;
			//开始时间
			ServerTime =SceneInfo.ServerTime;
			//服务器时间
			DateTime exitTime = GameInfo.Instance.game_exit_time;
			// 读取游戏上次关闭的时间
			
			if(ServerTime.CompareTo(exitTime) > 0)
			{
				// Only reached when the server clock is later than the saved exit time, so the
				// span is positive.
				SleepTime = ServerTime - exitTime;
				// 计算休眠时间
				CT_Hours = (int)SleepTime.TotalHours;
				CT_Minutes = SleepTime.Minutes;
				CT_Seconds = SleepTime.Seconds;
				// Example: an offline span of 1h 2m 3s with 100 saved seconds gives 3600 + 120 + 3
				// + 100 = 3823.
				SleepSeconds = CT_Hours * 3600 + CT_Minutes * 60 + CT_Seconds + ConsumedSeconds;
				// 计算休眠时间
			}
			else
			{
				// If the clocks show no time away, only the saved progress counts.
				SleepSeconds = ConsumedSeconds;
			}
			// Integer division of the seconds by the interval counts whole intervals: 3823 / 3600
			// = 1. IntervalSeconds must be nonzero here, which StartCutDown ensures.
			SleepHour = SleepSeconds / IntervalSeconds;
			// 若计时器中止时间大于计时间隔，则返回自然数
		}
		
		/// 计时器循环的方法.
		public void SetCountdown()
		{
			/// 到刷新时间.
			if(SleepSeconds >= IntervalSeconds && IsRefreshTime == true)
			{
				// The offline time alone already covers an interval, so the timer is reset to zero
				// and stops counting. Once IsRefreshTime is false, SetCountdown does nothing until
				// something else sets it back to true.
				CT_Hours = 0;
				CT_Minutes = 0;
				CT_Seconds = 0;
				ConsumedSeconds = 0;
				// 倒计时已逝去时间
				SleepSeconds = 0;
				// 游戏未开启已逝去时间
				TotalSeconds = 0;
				// 倒计时剩余时间
				IsRefreshTime = false;
				// 状态机取反
			}
			
			else if(SleepSeconds < IntervalSeconds && IsRefreshTime == true)
			{
				// DateTime.Now is the local clock, while the offline span in SetTimeInitial used
				// server time.
				TimeSpan curTime = DateTime.Now.TimeOfDay;
				TimeSpan SpanTime;
				int NowSeconds;
				// 计算从开始时间到现在的秒数
				if(curDay != DateTime.Now.Day)
				{
					 // The day changed after the start, so the time left until midnight is added
					 // to today's time. Example: a start at 23:00 with now at 01:00 gives 1h + 1h
					 // = 7200 seconds. Only a single day change is handled.
					 TimeSpan SpanHour = new TimeSpan(1,0,0,0,0);
					 SpanHour-= StartTime;
					 SpanTime = SpanHour + curTime;
					 NowSeconds = (int)SpanTime.TotalSeconds;
				}
				else
				{
					// On the same day this is a plain difference of two times of day.
					SpanTime = curTime - StartTime;
					TD_Hours = SpanTime.Hours;
					TD_Minutes = SpanTime.Minutes;
					TD_Seconds = SpanTime.Seconds;
					NowSeconds = TD_Hours * 3600 + TD_Minutes * 60 + TD_Seconds;
				}
				// Example: with a 3600 interval, 600 seconds since the start and 1000 offline
				// seconds, 3600 - 600 - 1000 = 2000 seconds remain.
				TotalSeconds = IntervalSeconds - NowSeconds - SleepSeconds;
				// 从存储的文档中继续计时
				if(TotalSeconds <= 0)
				{
					// SleepHour counts the intervals that have passed. For TotalSeconds of -100
					// with a 3600 interval, 0 + 1 = 1; for -4000, 1 + 1 = 2. The timer is then
					// zeroed and re-based on the current time and day.
					SleepHour = -TotalSeconds / IntervalSeconds + 1;
					CT_Hours = 0;
					CT_Minutes = 0;
					CT_Seconds = 0;
					ConsumedSeconds = 0;
					// 倒计时已逝去时间
					SleepSeconds = 0;
					// 游戏未开启已逝去时间
					TotalSeconds = 0;
					// 倒计时剩余时间
					IsRefreshTime = false;
					// 状态机取反
					StartTime = DateTime.Now.TimeOfDay;
					curDay = DateTime.Now.Day;
				}
			}
		}
	}
	
	/// 定义计时器总汇的数据存储结构.
	public class CountdownController
	{
		/// <summary>
		/// The timers are static, so every instance and caller shares the same five countdowns.
		/// </summary>
		public CountdownController (){}
		/// 各个计时器.
		public static Countdown Adv = new Countdown();
		/// <summary>
		/// Intervals and saved progress are filled in by StartCutDown.
		/// </summary>
		public static Countdown EqStore = new Countdown();
		public static Countdown PrStore = new Countdown();
		public static Countdown SkStore = new Countdown();
		public static Countdown Tre = new Countdown();
		
		/// <summary>
		/// Unity never calls this class: it is not a MonoBehaviour, so this Start method is not
		/// run.
		/// </summary>
		void Start ()
		{
		}
		
		/// 游戏自动更新时间的方法.
		public static void CutDownUpdate()
		{
			// Each timer advances on its own, so the order of these calls does not change the
			// results.
			Adv.SetCountdown();
			EqStore.SetCountdown();
			PrStore.SetCountdown();
			SkStore.SetCountdown();
			Tre.SetCountdown();
		}
		/// 开始游戏的方法.
		public static void StartCutDown()
		{
			// This is the reference time every timer reads in SetTimeInitial, so it has to be set
			// first.
			SceneInfo.GameStartTime = DateTime.Now;
			
			// OOX2 is checked first, so if both flags are set the interval is 300.
			if(GameInfo.localPlayer.OOX2) 			Adv.IntervalSeconds = 300;
			else if(GameInfo.localPlayer.OOX3) 		Adv.IntervalSeconds = 150;
			else 									Adv.IntervalSeconds = 600;
			
			// The shop and Tre timers use a fixed one-hour interval.
			EqStore.IntervalSeconds = 3600;
			PrStore.IntervalSeconds = 3600;
			SkStore.IntervalSeconds = 3600;
			Tre.IntervalSeconds = 3600;
			// 设置广告刷新的时间
			Adv.ConsumedSeconds = GameInfo.localPlayer.AdvTime;
			// Copies the elapsed seconds saved in the player record into each timer.
			EqStore.ConsumedSeconds = GameInfo.localPlayer.EqStoreTime;
			PrStore.ConsumedSeconds = GameInfo.localPlayer.PrStoreTime;
			SkStore.ConsumedSeconds = GameInfo.localPlayer.SkStoreTime;
			Tre.ConsumedSeconds = GameInfo.localPlayer.TreTime;
			// 设置之前任务贸易完成的时间秒数
			Adv.SetTimeInitial();
			EqStore.SetTimeInitial();
			PrStore.SetTimeInitial();
			SkStore.SetTimeInitial();
			Tre.SetTimeInitial();
			// 设置计时器开始
		}
		/// 游戏切换时的方法.
		public static void ApplicationQuitSeconds()
		{
			// With no local player there is nowhere to save, so the timers are left unchanged.
			if(GameInfo.localPlayer != null)
			{
				// Elapsed equals interval minus remaining: 3600 - 2000 = 1600. A timer zeroed at
				// refresh saves the full interval.
				Adv.ConsumedSeconds = Adv.IntervalSeconds - Adv.TotalSeconds;
				EqStore.ConsumedSeconds = EqStore.IntervalSeconds - EqStore.TotalSeconds;
				PrStore.ConsumedSeconds = PrStore.IntervalSeconds - PrStore.TotalSeconds;
				SkStore.ConsumedSeconds = SkStore.IntervalSeconds - SkStore.TotalSeconds;
				Tre.ConsumedSeconds = Tre.IntervalSeconds - Tre.TotalSeconds;
				// 在切换时保存已过去的秒数
				GameInfo.localPlayer.AdvTime = Adv.ConsumedSeconds;
				GameInfo.localPlayer.EqStoreTime = EqStore.ConsumedSeconds;
				GameInfo.localPlayer.PrStoreTime = PrStore.ConsumedSeconds;
				GameInfo.localPlayer.SkStoreTime = SkStore.ConsumedSeconds;
				GameInfo.localPlayer.TreTime = Tre.ConsumedSeconds;
			}
		}
	}
	// CountdownController里存放SceneInfo定时执行的方法，主要是计时器的计时功能
}
