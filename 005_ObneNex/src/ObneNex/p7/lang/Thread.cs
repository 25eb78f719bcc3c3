/*
 * Wraps System.Threading.Thread so subclasses supply run and callers use start and join. The
 * wrapped thread is created in the constructor with run as its body. stop only sets stopped_,
 * which a subclass's run may poll; it does not end the thread.
 */
namespace ObneNex.p7.lang
{	
	public abstract class Thread
	{
        System.Threading.Thread wrappedThread;

		public abstract void run ();
		
		protected bool stopped_ = false;
		
		public Thread()
		{
            this.wrappedThread = new System.Threading.Thread(run);
		}
		
		public void start ()
		{
            wrappedThread.Start();
		}
		
		public void join ()
		{
            wrappedThread.Join();
		}
		
		public void stop ()
		{
			stopped_ = true;
		}

		public void interrupt ()
		{
            wrappedThread.Interrupt();
		}
	}
}
