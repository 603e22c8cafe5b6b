using System;
using System.Threading;
using System.Windows.Threading;
using TDDrawUser;
using Xunit;

namespace TDDrawUser.Tests
{
    public class ThreadTests
    {
        private class SquareThread : TDThread
        {
            protected override void OnThreadWork()
            {
                int Value = (int)ThreadObject;
                ThreadObject = Value * Value;
            }
        }

        // The worker's result comes back on the creating thread's dispatcher, through ResultEvent.
        [Fact]
        public void RunRaisesResultOnCreatingThread()
        {
            SquareThread Thread = new SquareThread();
            object Result = null;
            int ResultThreadId = 0;
            DispatcherFrame Frame = new DispatcherFrame();
            Thread.ResultEvent += (Sender, Object) => { Result = Object; ResultThreadId = Environment.CurrentManagedThreadId; Frame.Continue = false; };
            Thread.Run(7);
            DispatcherTimer Timeout = new DispatcherTimer(TimeSpan.FromSeconds(10), DispatcherPriority.Normal, (S, E) => Frame.Continue = false, Dispatcher.CurrentDispatcher);
            Dispatcher.PushFrame(Frame);
            Timeout.Stop();
            Thread.CloseWait();
            Assert.Equal(49, Result);
            Assert.Equal(Environment.CurrentManagedThreadId, ResultThreadId);
        }
    }
}
