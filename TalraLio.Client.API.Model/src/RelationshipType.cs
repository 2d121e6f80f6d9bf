namespace TalraLio.Client.API
{
    /// <summary>
    /// Values of the byte <see cref="Model.TaskRelationship.RelationshipType"/> (066 GetRelatedTasksHandler keeps the
    /// Literal ones). The only relationship type the services define is TalraLio.Services.Common.Enums.RelationshipType.Related (0).
    /// </summary>
    public static class RelationshipType
    {
        public const byte Literal = (byte)TalraLio.Services.Common.Enums.RelationshipType.Related;
    }
}
