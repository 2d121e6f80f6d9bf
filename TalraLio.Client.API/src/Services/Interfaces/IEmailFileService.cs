using TalraLio.Client.API.Services.Models;


namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Handle the emailing of files with username in the filename. 
    /// This is currently an attempt to share emails of the same form, since some emailclients
    /// handle opening files already attached to some degree, b ut not when
    /// the file has already been opened. The format of the filename is:
    /// name.ext
    /// name_username.ext
    /// name_username[1-99].ext
    /// 
    /// A cleanup service should be created since it has been attempted multiple times to 
    /// remove the files explicitly 
    /// </summary>
    public interface IEmailFileService : IClientService
    {
        /// <summary>
        /// Will handle shared email files.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="fileContent"></param>
        /// <returns>A emailfilecreationresult for the status of processing</returns>
        EmailFileCreationResult CreateEmailFile(string userName, string fileContent);

        /// <summary>
        /// Will mark a file for deletion/removal
        /// </summary>
        /// <param name="filePath"></param>
        void MarkFileForDeletion(string filePath);
    }
}
