using System;
using System.IO;

namespace TalraLio.Client.API.Comms.Session.Helper
{
    /// <summary>
    /// TextReader that understands Chinese characters serialized from server.
    /// </summary>
    public class ServerTextReader : TextReader
    {
        private string _xml;
        private int _position;
        private int _subPosition;

        private readonly object _lock = new object();

        /// <summary>
        /// Indexed by (int)XmlPosition, so this order must match the XmlPosition enum values.
        /// </summary>
        private readonly TextReaderBase[] _textReaders =
            {
                new DefaultTextReader(),
                new InAttributeTextReader(),
                new TalraLio.Client.API.Comms.Session.Helper.TextReaders.InAttributeNameTextReader(),
                new TalraLio.Client.API.Comms.Session.Helper.TextReaders.InElementTextReader(),
                new TalraLio.Client.API.Comms.Session.Helper.TextReaders.InElementNameTextReader(),
            };

        private XmlPosition _positionState = XmlPosition.None;

        public ServerTextReader(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            this._xml = xml;
            this._position = 0;
            this._positionState = XmlPosition.None;
        }

        /// <summary>
        /// Peek runs the same decoding but discards the new index, sub-index and position.
        /// </summary>
        public override int Peek()
        {
            lock (this._lock)
            {
                return this.UnescapeNextCharacter(false);
            }
        }

        public override int Read()
        {
            lock (this._lock)
            {
                return this.UnescapeNextCharacter(true);
            }
        }

        /// <summary>
        /// The base TextReader implementations call Read() one character at a time, so they go
        /// through the same unescaping.
        /// </summary>
        public override int Read(char[] buffer, int index, int count)
        {
            // N.B. wire up default read method.
            lock (this._lock)
            {
                return base.Read(buffer, index, count);
            }
        }

        public override int ReadBlock(char[] buffer, int index, int count)
        {
            // N.B. wire up default read method.
            lock (this._lock)
            {
                if (this._xml == null)
                {
                    throw new ObjectDisposedException(typeof(ServerTextReader).Name);
                }

                return base.ReadBlock(buffer, index, count);
            }
        }

        public override string ReadLine()
        {
            // N.B. wire up default read method.
            lock (this._lock)
            {
                if (this._xml == null)
                {
                    throw new ObjectDisposedException(typeof(ServerTextReader).Name);
                }

                return base.ReadLine();
            }
        }

        public override string ReadToEnd()
        {
            // N.B. wire up default read method.
            lock (this._lock)
            {
                if (this._xml == null)
                {
                    throw new ObjectDisposedException(typeof(ServerTextReader).Name);
                }

                return base.ReadToEnd();
            }
        }

        public override void Close()
        {
            lock (this._lock)
            {
                this.Dispose(true);
            }
        }

        /// <summary>
        /// Clearing _xml marks the reader as disposed; the block-read methods check it and throw
        /// ObjectDisposedException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (this._lock)
            {
                this._xml = null;
                this._subPosition = 0;
                this._position = 0;
                base.Dispose(disposing);
            }
        }

        private int UnescapeNextCharacter(bool updateIndex)
        {
            int output = -1;

            // Point at the beginning of XML...
            int index = this._position;
            int subIndex = this._subPosition;

            XmlPosition positionState = _positionState;
            
            bool badEncoding = this._textReaders[(int)this._positionState].UnescapeNextCharacter(ref this._xml, ref index, ref subIndex, ref positionState, ref output);

            // update position...
            if (updateIndex)
            {
                this._position = index;
                this._subPosition = subIndex;
                this._positionState = positionState;
            }

            // An invalid hex character is skipped by decoding again from the updated index. During
            // Peek the index is moved on for the recursion only and then put back.
            if (badEncoding)
            {
                // If we have bad encoding, we are going to return
                // the next character, next character is the next character
                // since the character is an invalid xml character capable of being
                // output in the string...
                //
                // If you think about it really a lot of the XML output is in this 
                // format; normal text and sometimes an attribute...
                if (updateIndex)
                {
                    output = UnescapeNextCharacter(updateIndex);
                }
                else
                {
                    int savedPosition = this._position;
                    int savedSubPosition = this._subPosition;
                    XmlPosition savedPositionState = this._positionState;
                    this._position = index;
                    this._subPosition = subIndex;
                    this._positionState = positionState;
                    try
                    {
                        output = UnescapeNextCharacter(false);
                    }
                    finally
                    {
                        this._position = savedPosition;
                        this._subPosition = savedSubPosition;
                        this._positionState = savedPositionState;
                    }
                }
            }

            return output;
        }
    }
}
