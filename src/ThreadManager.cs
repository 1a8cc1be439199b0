/*
 * Runs queued jobs on a background worker thread and hands completed jobs back to the component's
 * Update. RequestJob enqueues under lockObject. The worker dequeues one job at a time and runs its
 * updateCallback outside the lock, then queues the job for Update. Update calls finishedCallback
 * and restarts a worker when the old one has exited while work is still pending. Every access to
 * the two queues and the updating counter goes through lockObject.
 */
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// スレッド管理クラス
/// </summary>
public class ThreadManager : SingleObject<ThreadManager>
{
	/// <summary>
	/// 最大スレッド数
	/// </summary>
	const int MaxThreads = 1;

	/// <summary>
	/// スレッドを止める秒数
	/// </summary>
	const float StopThreadSeconds = 10.0f;

	/// <summary>
	/// ジョブ
	/// </summary>
	public class Job
	{
		/// <summary>
		/// 完了しているかどうか
		/// </summary>
		public bool isFinished;
		public Action<Job> updateCallback;   // ジョブ内容
		public Action<Job> finishedCallback; // 完了内容

		public Job( Action<Job> updateCallback, Action<Job> finishedCallback , string name = null )
		{
			this.isFinished       = false;
			this.updateCallback   = updateCallback;
			this.finishedCallback = finishedCallback;
		}
	}

	/// <summary>
	/// スレッド
	/// </summary>
	List<Thread> threads = new List<Thread>();

	/// <summary>
	/// 依頼されたジョブ
	/// </summary>
	Queue<Job> requestJobs = new Queue<Job>();

	/// <summary>
	/// 完了したジョブ
	/// </summary>
	Queue<Job> finishedJobs = new Queue<Job>();

	/// <summary>
	/// スレッド更新中のジョブ数
	/// </summary>
	int updatingJobs = 0;

	/// <summary>
	/// 全てのジョブ数
	/// </summary>
	int JobCount { get { return requestJobs.Count + finishedJobs.Count + updatingJobs; } }

	/// <summary>
	/// 既存のスレッドが生きているか
	/// </summary>
	/// <value>The is alive.</value>
	bool IsAlive
	{
		get
		{
			if( threads.Count > 0 ) {
				return threads.Any( delegate( Thread x )
				{
					return x.IsAlive;
				} );
			}

			return false;
		}
	}

	UnityEngine.Object lockObject = new UnityEngine.Object();

	private void Awake()
	{
		// スレッド起動
		StartThread();
	}

	private void Update()
	{
		lock( this.lockObject ) {
			// 完了ジョブ処理
			while( finishedJobs.Any() ) 
			{
				// finishedCallback runs inside the lock, so a callback that calls RequestJob
				// re-enters the same monitor on the same thread, which C# lock allows.
				var job = finishedJobs.Dequeue();
				// 完了通知
				job.finishedCallback( job );
			}

			// 動いているスレッドが無くジョブがあったらスレッド起動
			// スレッドが生きているか?
			if( this.threads.Count > 0 ) {
				// 生きていなかったらスレッドをクリア
				if( !this.threads.Any( delegate( Thread x )
				{
					return x.IsAlive;
				} ) ) {
					// A restart takes two Update calls: this one only drops the dead threads, and
					// the next one finds the list empty and starts a new worker if JobCount is
					// above zero.
					this.threads.Clear();
				}
			} else {
				// ジョブがあったらスレッド起動
				if( JobCount > 0 ) 
					StartThread();
			}
		}
	}

	private void OnDestroy()
	{
		// スレッド停止
		StopThread();
	}

	/// <summary>
	/// スレッド開始.
	/// </summary>
	void StartThread()
	{
		// Fills the list up to MaxThreads; with the value 1, jobs run one at a time in request
		// order.
		while( threads.Count < MaxThreads ) {
			var thread = new Thread( UpdateThread );
			thread.Priority = System.Threading.ThreadPriority.Normal; // 通常スレッド
			thread.Start();

			threads.Add( thread );
		}
	}

	/// <summary>
	/// スレッド終了.
	/// </summary>
	void StopThread()
	{
		foreach( var thread in threads ) {
			thread.Abort();
		}

		threads.Clear();
	}

	/// <summary>
	/// スレッド処理
	/// </summary>
	void UpdateThread()
	{
		bool isRepeat = true;

		// 計時
		var sw = new Stopwatch();
		sw.Start();

		while( isRepeat ) 
		{
			// Gives up the rest of the time slice so polling an empty queue does not hold the
			// core.
			Thread.Sleep( 0 );

			// 開始したいジョブ
			Job startJob = null;

			// 要求ジョブがあるか確認
			lock( this.lockObject ) {
				// 無かったら止める秒数以下かチェックして終わるか
				if( this.requestJobs.Count == 0 ) {
					// Idle exit: continue skips the stopwatch reset at the bottom, so elapsed time
					// counts from the last job taken, and after 10 idle seconds the loop ends and
					// the thread exits.
					isRepeat = sw.ElapsedMilliseconds / 1000.0f < StopThreadSeconds;
					continue;
				}

				// ジョブがあるなら処理開始
				if( requestJobs.Any() ) 
				{
					startJob = requestJobs.Dequeue();
					// The job counts as updating while it runs, so JobCount stays above zero
					// between the dequeue and completion.
					++updatingJobs;
				}
			}

			if( startJob != null ) 
			{
				if( !startJob.isFinished ) // 完了してなければ
				{
					// 更新コールバックが指定されていれば実行
					if( startJob.updateCallback != null ) {
						// ジョブ実行
						startJob.updateCallback( startJob );
					}

					startJob.isFinished = true; // 処理終了
					// 処理中カウンターを減らす
					lock( this.lockObject ) {
						// Jobs without a finishedCallback are not queued for Update. The counter
						// drops inside the same lock, so JobCount never sees the job missing from
						// both the queue and the counter.
						if( startJob.finishedCallback != null )
							finishedJobs.Enqueue( startJob );
						--this.updatingJobs;
					}
				}

			}

			// 計時をリセット
			sw.Reset();
			sw.Start();
		}
	}

	/// <summary>
	/// スレッドにジョブを依頼
	/// </summary>
	public void RequestJob( Action<Job> callback, Action<Job> finished , string name = null )
	{
		lock( lockObject ) 
		{
			Job job = new Job( callback, finished , name );
			requestJobs.Enqueue( job );
		}
	}
}
