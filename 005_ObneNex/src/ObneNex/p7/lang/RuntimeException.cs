namespace ObneNex.p7.lang
{
    public class RuntimeException : System.Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }

        public RuntimeException(string message, System.Exception cause) : base(message, cause)
        {
        }
    }

    /// <summary>
    /// After Java's CountDownLatch: await() blocks until countDown() has been called count times.
    /// </summary>
    public class CountDownLatch2
    {
        private readonly System.Threading.CountdownEvent countdown;

        public CountDownLatch2(int count)
        {
            countdown = new System.Threading.CountdownEvent(count);
        }

        public void countDown()
        {
            lock (countdown)
            {
                if (!countdown.IsSet)
                    countdown.Signal();
            }
        }

        public void await()
        {
            countdown.Wait();
        }
    }
}
