using System.Collections.Generic;
using System.ServiceModel;
using File = TalraLio.Services.Common.Model.Files.File;
using Link = TalraLio.Services.Common.Model.Files.Link;

namespace TalraLio.Services.Common.Interfaces
{
    /// <summary>
    /// SessionMode.Required makes the binding keep one session per client channel, so the chunk
    /// calls below must travel on the same channel that started the upload.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, Namespace = "http://tempuri.org/")]
    public interface IFileService
    {
        /// <summary>
        /// The only call that can open a session for an upload; the first chunk rides with the file
        /// description, so a chunk cannot be sent before this call.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        void StartUpload(System.Guid sessionId, File file, byte[] chunkData);

        /// <summary>
        /// Not initiating, so WCF rejects it on a channel that has not yet opened a session; the
        /// file is found by fileId within that session.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void UploadChunk(System.Guid fileId, byte[] chunkData);

        /// <summary>
        /// Like UploadChunk, this needs the session opened by StartUpload and must come after the
        /// last chunk.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void UploadComplete(System.Guid fileId);

        // Marked as Initiating cause we create a new Session to delete them in the queue
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void DeleteFiles(System.Guid sessionId, IEnumerable<System.Guid> fileIds);

        /// <summary>
        /// Добавление ссылок для сессии
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии</param>
        /// <param name="links">Сылки</param>
        [FaultContract(typeof(Faults.ServiceFault))]
        [OperationContract(IsInitiating = true)]
        void AddLinks(System.Guid sessionId, IEnumerable<Link> links);

        /// <summary>
        /// Список расширений
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        IEnumerable<string> GetAllowedFileTypes();
    }

    /// <summary>
    /// Unlike IFileService, the session is only allowed here, so every call opens one and carries
    /// sessionId itself; chunks need not share a channel with StartUpload.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, Namespace = "http://tempuri.org/")]
    public interface IFileService2
    {
        /// <summary>
        /// Same role as in IFileService, but the calls that follow pass sessionId explicitly
        /// instead of relying on a WCF session.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void StartUpload(System.Guid sessionId, File file, byte[] chunkData);

        /// <summary>
        /// Загрузка сегмента
        /// </summary>
        /// <param name="fileId">Идентификатор файла</param>
        /// <param name="sessionId">Id сессии</param>
        /// <param name="chunkData">Данные</param>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void UploadChunk(System.Guid fileId, System.Guid sessionId, byte[] chunkData);

        /// <summary>
        /// Загрузка сегмента, проверка существующего размера, чтобы вырезать данные, которые уже записаны
        /// </summary>
        /// <param name="fileId">Идентификатор файла</param>
        /// <param name="sessionId">Id сессии</param>
        /// <param name="chunkData">Данные</param>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]        
        void UploadChunkToOffset(System.Guid fileId, System.Guid sessionId, byte[] chunkData, int offset);

        /// <summary>
        /// Each call is initiating, so the upload's session is picked by sessionId, not by the
        /// channel.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void UploadComplete(System.Guid fileId, System.Guid sessionId);

        // Marked as Initiating cause we create a new Session to delete them in the queue
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void DeleteFiles(System.Guid sessionId, IEnumerable<System.Guid> fileIds);

        /// <summary>
        /// Добавление ссылок для сессии
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии</param>
        /// <param name="links">Сылки</param>
        [FaultContract(typeof(Faults.ServiceFault))]
        [OperationContract(IsInitiating = true)]
        void AddLinks(System.Guid sessionId, IEnumerable<Link> links);

        /// <summary>
        /// Список расширений
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        IEnumerable<string> GetAllowedFileTypes();
    }

    /// <summary>
    /// Whole files travel in message contracts here instead of in chunks; this contract uses a
    /// different XML namespace from the two above, so it is a separate contract on the wire.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, Namespace = "http://dataservices.example/")]
    public interface IFileService3
    {
        /// <summary>
        /// Отправка файла в сессии
        /// </summary>
        /// <param name="fileUploadMessage">Сообщение с файлом для загрузки</param>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void UploadFile(FileUploadMessage fileUploadMessage);

        /// <summary>
        /// Отправка файла без сессии
        /// </summary>
        [OperationContract(IsInitiating = true)]
        void SessionlessUploadFile(SessionlessFileUploadMessage fileUploadMessage);

        /// <summary>
        /// Скачивание файла сервером
        /// </summary>
        /// <param name="fileDownloadRequest">Запрос для определения места скачивания и идентификатора файла внутри нужной сессии</param>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        FileDownloadMessage Download(FileDownloadRequest fileDownloadRequest);

        /// <summary>
        /// Удаление файлов
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void DeleteFiles(System.Guid sessionId, IEnumerable<System.Guid> fileIds);

        /// <summary>
        /// Добавление ссылок для сессии
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии</param>
        /// <param name="links">Сылки</param>
        [FaultContract(typeof(Faults.ServiceFault))]
        [OperationContract(IsInitiating = true)]
        void AddLinks(System.Guid sessionId, IEnumerable<Link> links);
        
        /// <summary>
        /// Takes no session id; marked initiating so it can be called on a fresh channel.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        IEnumerable<System.Guid> GetLocationIds();

        /// <summary>
        /// Регистрация описания файла
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии</param>
        /// <param name="file">Описание файла</param>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(Faults.ServiceFault))]
        void RegisterApiFileUpload(System.Guid sessionId, File file);
    }
}
