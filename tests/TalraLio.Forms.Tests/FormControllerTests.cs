/*
 * Checks that a form load cancelled while its form is still being generated cannot leave that form
 * current once a newer load has finished. The stub factory blocks generation of one chosen id on a
 * pair of events, so the first load can be cancelled mid-generation and the second load can finish
 * before the first is allowed to end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Forms;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Validation;
using TalraLio.Client.Forms.ViewModels;
using Xunit;

namespace TalraLio.Forms.Tests
{
    /// <summary>
    /// Job 4 (forms): a form load that a newer load cancels while it is still generating leaves
    /// the newer form current (024 FormController).
    /// </summary>
    public class FormControllerTests
    {
        /// <summary>
        /// Generating the Slow id signals Entered and then blocks until Release is set. Any other
        /// id returns an empty field list and a view model at once.
        /// </summary>
        private sealed class SlowFirstForm : IFormFactory
        {
            public readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Release = new ManualResetEventSlim();
            public Guid Slow;

            public IFormViewModel GenerateFormById(Guid formGuid, out List<IFormField> formFields, bool isReadonly, bool retrieveByInstance)
            {
                if (formGuid == Slow)
                {
                    Entered.Set();
                    // If CreateFormAsync generated on the caller's thread before returning, the
                    // test would hang here, because Release is only set after the second load
                    // completes.
                    Release.Wait();
                }

                formFields = new List<IFormField>();
                return new FormViewModel(formGuid, formGuid);
            }
        }

        [Fact]
        public void A_load_cancelled_while_generating_leaves_the_newer_form_current()
        {
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();
            var factory = new SlowFirstForm { Slow = first };
            var controller = new FormController(factory, new CustomAttributeProvider(), new FormFieldValidator(), null);
            var firstToken = new CancellationTokenWrapper();

            var firstLoad = controller.CreateFormAsync(first, firstToken);
            factory.Entered.Wait();
            firstToken.Cancel();
            controller.CreateFormAsync(second, new CancellationTokenWrapper()).GetAwaiter().GetResult();
            factory.Release.Set();
            // Waits for the cancelled load to end, so anything it could apply late has already
            // happened when the assert runs.
            firstLoad.GetAwaiter().GetResult();

            Assert.True(controller.IsTemplateCreatedForCurrentFormInstance(new FormTemplate { FormInstanceId = second }));
        }
    }
}
