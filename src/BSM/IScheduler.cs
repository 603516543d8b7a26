using BSM.core;

namespace BSM
{
	/// <summary>
	/// Jobs are keyed by title, so titles identify a job in every lookup.
	/// </summary>
	internal interface IScheduler
	{
		//Job maintenance methods
		void AddJob(IJob job);
		void RemoveJob(string title);
		IJob GetJob(string title);
		bool GetJobExists(string title);
		Status GetJobStatus(string title);

		//Job information accessors
		IJob[] Jobs { get; }
		string[] JobTitles { get; }

		//Job finished event
		event JobFinishedEventHandler JobFinished;
		event StatusChangedEventHandler StatusChanged;
		
		//Scheduler Control Methods
		void Start();
		void Stop();
		bool IsRunning { get; }
		void RunJobs();
		/// <summary>
		/// Blocks until every job already started has finished.
		/// </summary>
		void WaitForAllStartedJobsToFinish();
		void Close();
	}
}
