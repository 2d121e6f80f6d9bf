/*
 * Validate rejects a task unless the session user is its author or holds the right to edit other
 * users' tasks, throwing TaskValidationException with Unauthorised.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.Recorder.Helpers
{
	internal class TaskSplitValidator : ITaskValidator
	{
		private readonly ISession _session;
		private readonly IUserRightService _userRightService;

		public TaskSplitValidator(ISession session)
		{
			_session = session ?? throw new ArgumentNullException(nameof(session));
			_userRightService = _session.GetService<IUserRightService>();
		}

		#region Public Methods

		public void Validate(Task task)
		{
			if (task.Author != _session.UserId && !_userRightService.UserHasRight(PelriRo.UserRights.EditOtherUsersTasks))
			{
				throw new TaskValidationException(ErrorCode.Unauthorised, true);
			}
		}

		public void Validate(Task task, TaskOptions taskOptions)
		{
			// The options play no part; the same author or right check applies.
			Validate(task);
		}

		#endregion
	}
}
