namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class WorkflowModelOnTask : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(WorkflowModelOnTask));
        
        string IMigrationMetadata.Id
        {
            get { return "201904301454019_WorkflowModelOnTask"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
