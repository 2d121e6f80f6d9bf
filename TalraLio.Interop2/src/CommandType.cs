/*
 * Lists the command codes that the command, driver and stream-manager classes pass to one another
 * as 32-bit integers.
 */
using TalraLio;

namespace TalraLio.Interop2
{
    #region ENUMS
	public enum CommandType: int
    {
        BHCOMMAND_NONE                  = 0,
        BHCOMMAND_GOTOSTART             = 1,
        BHCOMMAND_REWIND                = 2,
        BHCOMMAND_STOP                  = 3,
        BHCOMMAND_RECORD                = 4,
        BHCOMMAND_PLAY                  = 5,
        BHCOMMAND_FASTFORWARD           = 6,
        BHCOMMAND_GOTOEND               = 7,
        BHCOMMAND_PSTOGGLE              = 8,
        BHCOMMAND_EOL                   = 9,
        BHCOMMAND_INSERT                = 10,
        BHCOMMAND_ACTIVATE              = 11,
        BHCOMMAND_DEACTIVATE            = 12,
        BHCOMMAND_MARK_BEGINNING        = 13,
        BHCOMMAND_MARK_END              = 14,
        BHCOMMAND_DELETE                = 15,
        BHCOMMAND_OVERWRITE             = 16,
        BHCOMMAND_FLUSH_BUFFERS			= 17,
        BHCOMMAND_CLOSE					= 18,
		BHCOMMAND_JUMP_MARKBEGIN		= 19,
		BHCOMMAND_JUMP_MARKEND			= 20,
		// Button and command codes of the hand-held control devices (Philips SpeechMike driver); the
		// ones the recorder also knows under its own names are those commands (the Olympus driver's).
		btnPlayStop						= BHCOMMAND_PSTOGGLE,
		/// <summary>
		/// A name assigned from another member shares that member's value, so Enum.ToString or
		/// GetName may return either name, and a switch cannot have case labels for both.
		/// </summary>
		btnRewind						= BHCOMMAND_REWIND,
		btnFFwd							= BHCOMMAND_FASTFORWARD,
		/// <summary>
		/// The other button and command values are 24, 25, 26 and 32, which leaves 21 to 23 and 27
		/// to 31 unnamed; a new member given a taken value becomes an alias of it.
		/// </summary>
		btnIndex						= 24,
		btnInsOvr						= 25,
		btnMove							= 26,
		cmdRecord						= BHCOMMAND_RECORD,
		cmdDetailPlay					= BHCOMMAND_PLAY,
		cmdInsModeOn					= BHCOMMAND_INSERT,
		cmdInsModeOff					= BHCOMMAND_OVERWRITE,
		cmdMoveTailEOL					= BHCOMMAND_EOL,
		cmdEOMPosition					= 32,
    }
#endregion
}
