using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace GalroNex.Tests
{
    /// <summary>
    /// Drives a form's own handlers and lets its queued work run.
    /// </summary>
    internal static class FormDriver
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Calls a handler or method of the form; what it throws is thrown as it is.
        /// </summary>
        public static void Call(object owner, string method, params object[] args)
        {
            try
            {
                owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        /// <summary>
        /// Installs a WinForms context on this thread for a test; returns the context to put back.
        /// </summary>
        public static SynchronizationContext UseFormsContext()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            return previous;
        }

        /// <summary>
        /// The form's UI work (its GuiTaskScheduler) runs on this thread, when PumpUntil lets it.
        /// (Mono's WindowsFormsSynchronizationContext, which the form takes, posts to the first
        /// thread that used it, and in a test run that is another test's thread.)
        /// </summary>
        public static void RunUiWorkHere(Form form)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new ThreadContext());
            TaskScheduler here = TaskScheduler.FromCurrentSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(previous);
            form.GetType().GetField("GuiTaskScheduler", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, here);
        }

        /// <summary>
        /// Runs what is posted to it on the thread that made it, when that thread handles its
        /// messages.
        /// </summary>
        internal sealed class ThreadContext : SynchronizationContext
        {
            private readonly Control marshal = new Control();

            public ThreadContext()
            {
                marshal.CreateControl();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                marshal.BeginInvoke(d, state);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                marshal.Invoke(d, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        /// <summary>
        /// Lets the form's queued work run until the condition holds.
        /// </summary>
        public static void PumpUntil(Func<bool> condition, int seconds = 20)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Answers the next modal form that matches once it is shown (the handlers open theirs with
        /// ShowDialog, whose loop runs this timer).
        /// </summary>
        public static void Answer(Func<Form, bool> matches, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && matches(f));
                if (open != null)
                {
                    timer.Dispose();
                    answer(open);
                }
            };
            timer.Start();
        }
    }
}
