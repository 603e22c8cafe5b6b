/*
 * Checks that a TDThread subclass reports its progress and result through UpdateEvent and
 * ResultEvent on the thread that started it, and that StopWait returns while the worker is still
 * busy. SquareThread sleeps, reports its input plus one, then leaves the square in ThreadObject as
 * its result.
 */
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
                System.Threading.Thread.Sleep(100);
                int Value = (int)ThreadObject;
                Update(Value + 1);
                // The result is the value left in ThreadObject, so Run(7) gives an update of 8 and
                // a result of 49.
                ThreadObject = Value * Value;
            }
        }

        // The worker's update and result come back on the creating thread's dispatcher, through
        // UpdateEvent and ResultEvent.
        [Fact]
        public void RunRaisesResultOnCreatingThread()
        {
            SquareThread Thread = new SquareThread();
            object Result = null;
            object Progress = null;
            int ResultThreadId = 0;
            DispatcherFrame Frame = new DispatcherFrame();
            Thread.ResultEvent += (Sender, Object) => { Result = Object; ResultThreadId = Environment.CurrentManagedThreadId; Frame.Continue = false; };
            Thread.UpdateEvent += (Sender, Object) => Progress = Object;
            Thread.Run(7);
            // After 10 s this ends the frame, so a missing result fails the asserts instead of
            // leaving PushFrame waiting forever.
            DispatcherTimer Timeout = new DispatcherTimer(TimeSpan.FromSeconds(10), DispatcherPriority.Normal, (S, E) => Frame.Continue = false, Dispatcher.CurrentDispatcher);
            // Runs this thread's dispatcher, where the update and result handlers run, until
            // ResultEvent clears Frame.Continue.
            Dispatcher.PushFrame(Frame);
            Timeout.Stop();
            Thread.Close();
            Assert.Equal(8, Progress);
            Assert.Equal(49, Result);
            Assert.Equal(Environment.CurrentManagedThreadId, ResultThreadId);
        }
    
        // StopWait pumps the dispatcher until the worker's result ends the Break state; under Mono
        // Application.DoEvents alone never runs it, so the call would not return.
        [Fact]
        public void StopWaitReturnsWhileWorkerRuns()
        {
            bool Stopped = false;
            Thread Caller = new Thread(() =>
            {
                SquareThread Worker = new SquareThread();
                Worker.Run(3);
                Stopped = Worker.StopWait();
                Worker.CloseWait();
            });
            Caller.SetApartmentState(ApartmentState.STA);
            Caller.Start();
            // Join with a time limit turns a StopWait that never returns into a failed assert
            // rather than a hung run.
            Assert.True(Caller.Join(TimeSpan.FromSeconds(10)));
            Assert.True(Stopped);
        }
    }
}
