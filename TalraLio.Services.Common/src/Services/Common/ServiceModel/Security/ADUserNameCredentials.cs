/*
 * Holds a user name and password that can be locked: after MakeReadonly, any attempt to set either
 * value throws InvalidOperationException.
 */
using System;

namespace TalraLio.Services.Common.ServiceModel.Security
{
    public class ADUserNameCredentials
    {
        private string _userName;
        private string _password;
        private bool _isReadOnly;

        public ADUserNameCredentials()
        {
        }

        /// <summary>
        /// Copies the values but not the read-only flag, so a copy of a locked instance can be
        /// edited; a null argument throws NullReferenceException.
        /// </summary>
        public ADUserNameCredentials(ADUserNameCredentials other)
        {
            _userName = other._userName;
            _password = other._password;
        }

        /// <summary>
        /// There is no way to unlock an instance once this has run.
        /// </summary>
        public void MakeReadonly()
        {
            _isReadOnly = true;
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                ThrowIfImmutable();
                _userName = value;
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                ThrowIfImmutable();
                _password = value;
            }
        }

        /// <summary>
        /// Called before each write so a locked instance keeps its values; reads are always
        /// allowed.
        /// </summary>
        private void ThrowIfImmutable()
        {
            if (_isReadOnly)
            {
                throw new InvalidOperationException("ADUserNameCredentials is read-only");
            }
        }
    }
}
