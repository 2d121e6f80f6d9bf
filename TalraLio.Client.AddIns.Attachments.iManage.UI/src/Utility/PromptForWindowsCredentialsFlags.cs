/*
 * Flags enum whose members are distinct single bits, so they combine with bitwise OR; for example,
 * CREDUIWIN_CHECKBOX | CREDUIWIN_SECURE_PROMPT is 0x1002.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    [Flags]
    public enum PromptForWindowsCredentialsFlags
        {
            CREDUIWIN_GENERIC = 0x1,
            CREDUIWIN_CHECKBOX = 0x2,
            CREDUIWIN_AUTHPACKAGE_ONLY = 0x10,
            CREDUIWIN_IN_CRED_ONLY = 0x20,
            CREDUIWIN_ENUMERATE_ADMINS = 0x100,
            CREDUIWIN_ENUMERATE_CURRENT_USER = 0x200,
            CREDUIWIN_SECURE_PROMPT = 0x1000,
            CREDUIWIN_PACK_32_WOW = 0x10000000
        }
}
