/*
 * Password manager without dialogs: a password stored beforehand through SetPassword is returned
 * on request or checked against the security object, and ClearPassword empties it.
 */
using System;
using System.Runtime.InteropServices;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Interop2;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public class RecorderPasswordHandlerV2 : IRecorderPasswordHandler, IBHPasswordManager, IRecorderPasswordStore
    {
	    private readonly IBHPasswordRegistrationProvider _passwordRegistrationProvider;
	    private string _password = string.Empty;

        public RecorderPasswordHandlerV2(IBHPasswordRegistrationProvider passwordRegistrationProvider)
        {
	        _passwordRegistrationProvider = passwordRegistrationProvider ?? throw new ArgumentNullException(nameof(passwordRegistrationProvider));
        }

        public void Register()
        {
	        _passwordRegistrationProvider.GetRegistration().Register(this);
        }

        public void SetPassword(string password)
        {
	        _password = password;
        }

        public void ClearPassword()
        {
	        _password = string.Empty;
        }

        public void RetrievePassword(out string password)
        {
	        // Null or empty counts as unset, so after ClearPassword retrieval throws until
	        // SetPassword is called with a non-empty value.
	        if (!string.IsNullOrEmpty(_password))
	        {
		        password = _password;
	        }
	        else
	        {
		        throw new Exception("Password was not set");
	        }
        }

        public void ValidatePassword(IBHSecurity pSecurity)
        {
	        // Checks whatever value is stored, including an empty one; failures from CheckPassword
	        // reach the caller unchanged.
	        pSecurity.CheckPassword(_password);
        }
    }
}
