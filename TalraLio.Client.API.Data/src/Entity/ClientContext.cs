/*
 * Entity Framework 6 context for the client database, exposing every entity table as a DbSet and
 * implementing IDbContext so callers can work through an interface. The three-argument constructor
 * turns off automatic change detection, records which entity types GetSet may hand out, and
 * installs a DatabaseInitialiser built from the connection string. OnModelCreating then adds the
 * relationships, join tables, composite foreign keys, cascade rules and keys that naming
 * conventions alone would not infer. Because change detection starts off, callers must call
 * DetectChanges, set AutoDetectChanges to true, or use SetState before saving, or edits to tracked
 * entities may not be saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TalraLio.Client.API.Data.Initialisation;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Model.Profiling;

namespace TalraLio.Client.API.Data.Entity
{
    /// <summary>
    /// Wraps DbContext behind IDbContext; the attribute keeps the whole class out of code-coverage
    /// figures, so tests against it add nothing to coverage totals.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClientContext : DbContext, IDbContext
    {
        /// <summary>
        /// Whitelist consulted by GetSet. Only the three-argument constructor fills it, so a
        /// context made with the parameterless constructor returns null from GetSet for every type.
        /// </summary>
        private readonly IList<Type> _dbSetTypes = new List<Type>();

        /// <summary>
        /// Leaves the whitelist empty and installs no initialiser, so on this path GetSet always
        /// returns null.
        /// </summary>
        public ClientContext()
        {
        }

        /// <summary>
        /// When contextOwnsConnection is true, disposing the context also disposes the connection.
        /// proxyCreationEnabled lets callers turn off lazy-loading and change-tracking proxies, for
        /// example when entities are serialised.
        /// </summary>
        public ClientContext(DbConnection connection, bool contextOwnsConnection, bool proxyCreationEnabled = true)
            : base(connection, contextOwnsConnection)
        {
            // Turning automatic detection off saves a scan of every tracked entity on Add, Find,
            // queries and SaveChanges. The cost is that edits to tracked entities stay unseen
            // until DetectChanges runs or the state is set by hand.
            Configuration.AutoDetectChangesEnabled = false;
            Configuration.ProxyCreationEnabled = proxyCreationEnabled;

            // Registration order does not matter, since GetSet only tests membership. Types
            // missing here, such as FormPage, FormSection, FormControlContainer,
            // FormControlProperty and FormControl, yield null from GetSet even though they have
            // DbSet properties below.
            _dbSetTypes.Add(typeof(UserData));
            _dbSetTypes.Add(typeof(Task));
            _dbSetTypes.Add(typeof(Folder));
            _dbSetTypes.Add(typeof(FolderNotificationSettings));
            _dbSetTypes.Add(typeof(LanguageText));
            _dbSetTypes.Add(typeof(Column));
            _dbSetTypes.Add(typeof(UserColumnPreference));
            _dbSetTypes.Add(typeof(SyncTimestamps));
            _dbSetTypes.Add(typeof(TaskCustomAttribute));
            _dbSetTypes.Add(typeof(UserRight));
            _dbSetTypes.Add(typeof(Priority));
            _dbSetTypes.Add(typeof(UISettings));
            _dbSetTypes.Add(typeof(UserSetting));
            _dbSetTypes.Add(typeof(SiteData));
            _dbSetTypes.Add(typeof(TaskFile));
            // Qualified with the Model namespace, unlike the DbSet<File> property below, which
            // names the same type unqualified.
            _dbSetTypes.Add(typeof(Model.File));
            _dbSetTypes.Add(typeof(HousekeepingFile));
            _dbSetTypes.Add(typeof(ReportGraph));
            _dbSetTypes.Add(typeof(GraphView));
            _dbSetTypes.Add(typeof(GraphItem));
            _dbSetTypes.Add(typeof(GraphKeyValue));
            _dbSetTypes.Add(typeof(SettingsGraphItem));
            _dbSetTypes.Add(typeof(Workflow));
            _dbSetTypes.Add(typeof(WorkflowStep));
            _dbSetTypes.Add(typeof(WorkflowStepState));
            // WorkType and IntegrationConfiguration are registered for GetSet although neither has
            // a DbSet property on this class.
            _dbSetTypes.Add(typeof(WorkType));
            _dbSetTypes.Add(typeof(ClientApplicationLicenceState));
            _dbSetTypes.Add(typeof(User));
            _dbSetTypes.Add(typeof(AllowedFileType));
            _dbSetTypes.Add(typeof(AuxFileData));
            _dbSetTypes.Add(typeof(Form));
            _dbSetTypes.Add(typeof(FormInstance));
            _dbSetTypes.Add(typeof(DataValue));
            _dbSetTypes.Add(typeof(Performance));
            _dbSetTypes.Add(typeof(DeadlineInformation));
            _dbSetTypes.Add(typeof(DeadlineRuleSet));
            _dbSetTypes.Add(typeof(DeadlineState));
            _dbSetTypes.Add(typeof(DeadlineStateAction));
            _dbSetTypes.Add(typeof(DeadlineChangeReason));
            _dbSetTypes.Add(typeof(FormTemplate));
            _dbSetTypes.Add(typeof(FormTemplateValue));
            _dbSetTypes.Add(typeof(TaskComment));
            _dbSetTypes.Add(typeof(Office));
            _dbSetTypes.Add(typeof(IntegrationConfiguration));
            _dbSetTypes.Add(typeof(FormRoutingRule));
            _dbSetTypes.Add(typeof(FormRoutingRuleDepartment));
            // Database.SetInitializer is static per context type in EF6, so this call replaces the
            // initialiser for every ClientContext in the AppDomain, and the most recently built
            // context's connection string wins. It must run before the model is first used.
            SetInitialiser(new DatabaseInitialiser(connection.ConnectionString));
        }

        /// <summary>
        /// EF discovers these properties by reflection and fills them with sets at construction.
        /// Their names set the default table names unless an entity maps its own table.
        /// </summary>
        public DbSet<UserData> UserData { get; set; }
        public DbSet<Task> Tasks { get; set; }
        public DbSet<Folder> Folders { get; set; }
        public DbSet<FolderNotificationSettings> FolderNotificationSettings { get; set; }
        public DbSet<LanguageText> LanguagesText { get; set; }
        public DbSet<Column> Columns { get; set; }
        public DbSet<UserColumnPreference> ColumnPreferences { get; set; }
        public DbSet<SyncTimestamps> SyncTimestamps { get; set; }
        public DbSet<TaskCustomAttribute> TaskCustomAttributes { get; set; }
        public DbSet<UserRight> UserRights { get; set; }
        public DbSet<Priority> Priorities { get; set; }
        public DbSet<UISettings> UISettingsData { get; set; }
        public DbSet<UserSetting> UserSettings { get; set; }
        public DbSet<SiteData> SiteData { get; set; }
        public DbSet<TaskFile> TaskFilePath { get; set; }
        public DbSet<File> Files { get; set; }
        public DbSet<HousekeepingFile> HousekeepingFiles { get; set; }
        public DbSet<Workflow> Workflows { get; set; }
        public DbSet<WorkflowStep> WorkflowSteps { get; set; }
        public DbSet<WorkflowStepState> WorkflowStepStates { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<AllowedFileType> AllowedFileTypes { get; set; }
        public DbSet<Form> Forms { get; set; }
        public DbSet<FormInstance> FormInstances { get; set; }
        public DbSet<FormPage> FormPage { get; set; }
        public DbSet<FormSection> FormSection { get; set; }
        public DbSet<FormControlContainer> FormControlContainer { get; set; }
        public DbSet<FormControlProperty> FormControlProperty { get; set; }
        public DbSet<FormTemplate> FormTemplate { get; set; }
        public DbSet<FormTemplateValue> FormTemplateValues { get; set; }
        public DbSet<FormControl> FormControl { get; set; }
        public DbSet<FormRoutingRule> FormRoutingRules { get; set; }
        public DbSet<FormRoutingRuleDepartment> FormRoutingRuleDepartments { get; set; }
        public DbSet<DataValue> DataValues { get; set; }
        public DbSet<AuxFileData> AuxFileDatas { get; set; }
        public DbSet<Performance> Performances { get; set; }
        public DbSet<ReportGraph> ReportGraphs { get; set; }
        public DbSet<GraphView> GraphViews { get; set; }
        public DbSet<GraphItem> GraphItems { get; set; }
        public DbSet<GraphKeyValue> GraphKeyValues { get; set; }
        public DbSet<SettingsGraphItem> SettingsGraphItems { get; set; }
        public DbSet<DeadlineInformation> DeadlineInformation { get; set; }
        public DbSet<DeadlineRuleSet> DeadlineRuleSets { get; set; }
        public DbSet<DeadlineState> DeadlineStates { get; set; }
        public DbSet<DeadlineStateAction> DeadlineStateActions { get; set; }
        public DbSet<DeadlineChangeReason> DeadlineChangeReasons { get; set; }
        public DbSet<TaskComment> TaskComments { get; set; }
        public DbSet<Office> Offices { get; set; }
        public DbSet<ClientApplicationLicenceState> ClientApplicationLicenceStates { get; set; }

        /// <summary>
        /// EF runs this once per context type per AppDomain and caches the model. Later instances
        /// reuse it, so mapping changes here only take effect after a restart.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Task - Custom Attributes
            // one-to-many with cascade delete
            modelBuilder.Entity<Task>()
                .HasMany(t => t.CustomAttributes)
                .WithRequired()
                .HasForeignKey(ca => ca.TaskId)
                .WillCascadeOnDelete();

            // No foreign key property is named, so EF uses a conventional or shadow key column for
            // the Task side. Deleting a Task deletes its TaskFile rows.
            modelBuilder.Entity<Task>()
                .HasMany(t => t.Files)
                .WithRequired(tf => tf.Task)
                .WillCascadeOnDelete();

            // AuxFileData gets an explicit key here so the one-to-one mapping below can make it
            // the dependent, sharing the TaskFile key.
            modelBuilder.Entity<AuxFileData>()
                .HasKey(t => t.Id);

            // TaskFile is the principal and AuxFileData the optional dependent. In EF6 a
            // one-to-one dependent uses its primary key as the foreign key, so an AuxFileData Id
            // must equal an existing TaskFile Id, and deleting the TaskFile deletes it.
            modelBuilder.Entity<TaskFile>()
                .HasKey(x => x.Id)
                .HasOptional(t => t.AuxFileData)
                .WithRequired(ta => ta.TaskFile)
                .WillCascadeOnDelete();

            // User - Workflows
            // many-to-many
            modelBuilder.Entity<User>()
              .HasMany(u => u.Workflows)
              .WithMany(w => w.Users)
              .Map(x =>
              {
                  // The left key is the entity the configuration starts from (User) and the right
                  // key is the other end (Workflow), so each UserWorkflows row pairs one user with
                  // one workflow.
                  x.ToTable("UserWorkflows");
                  x.MapLeftKey("UserId");
                  x.MapRightKey("WorkflowId");
              });

            // User - WorkTypes
            // many-to-many
            modelBuilder.Entity<User>()
              .HasMany(u => u.WorkTypes)
              .WithMany(w => w.Users)
              .Map(x =>
              {
                  x.ToTable("UserWorkTypes");
                  x.MapLeftKey("UserId");
                  x.MapRightKey("WorkTypeId");
              });

            // Folder - Tasks
            // many-to-many
            modelBuilder.Entity<Folder>()
                .HasMany(f => f.Tasks)
                .WithMany(t => t.Folders)
                .Map(x =>
                {
                    // Folders and tasks share the FolderObjects join table, with the task key
                    // stored in the ObjectId column.
                    x.ToTable("FolderObjects");
                    x.MapLeftKey("FolderId");
                    x.MapRightKey("ObjectId");
                });

            // FolderNotificationSettings
            // One-to-one foreign key association, from dependent to principal
            modelBuilder.Entity<FolderNotificationSettings>()
                .HasKey(t => t.Id);
            // Configures the relationship from the settings side: a Folder requires a
            // FolderNotificationSettings, and the settings may exist without a Folder.
            modelBuilder.Entity<FolderNotificationSettings>()
                .HasKey(x => x.Id)
                .HasOptional(t => t.Folder)
                .WithRequired(ta => ta.FolderNotificationSettings)
                .WillCascadeOnDelete();

            // ReportGraph - GraphView : one to many
            modelBuilder.Entity<ReportGraph>()
                .HasMany(rg => rg.Views)
                .WithRequired(gv => gv.ReportGraph)
                .WillCascadeOnDelete();

            // GraphView - GraphItem : one to many
            modelBuilder.Entity<GraphView>()
                .HasMany(gv => gv.GraphItems)
                .WithRequired()
                .WillCascadeOnDelete();

            // GraphItem - GraphKeyValue : one to many
            modelBuilder.Entity<GraphItem>()
                .HasMany(gi => gi.KeyValues)
                .WithRequired()
                .WillCascadeOnDelete();

            // GraphItem - SettingsGraphItem : one to one
            modelBuilder.Entity<GraphItem>()
                .HasOptional(x => x.SettingsGraphItem)
                .WithRequired(x => x.GraphItem);

            // Workflow - WorkflowStep : one to many
            modelBuilder.Entity<Workflow>()
                .HasMany(ts => ts.WorkflowSteps)
                .WithOptional()
                .HasForeignKey(ws => ws.WorkflowId)
                .WillCascadeOnDelete();

            // WorkflowStep - WorkflowStepState : one to many
            modelBuilder.Entity<WorkflowStep>()
                .HasMany(ws => ws.WorkflowStepStates)
                .WithOptional()
                .HasForeignKey(wss => new { wss.WorkflowId, wss.StepId })
                .WillCascadeOnDelete();

            // Form - Pages : one to many
            modelBuilder.Entity<Form>()
                .HasMany(f => f.Pages)
                .WithRequired()
                .HasForeignKey(s => s.InstanceId)
                .WillCascadeOnDelete();

            // Form - FormTitleSettings : one to many
            modelBuilder.Entity<Form>()
                .HasMany(f => f.FormTitleSettings)
                .WithOptional()
                .HasForeignKey(s => s.InstanceId)
                .WillCascadeOnDelete();

            // Page - Sections : one to many
            modelBuilder.Entity<FormPage>()
                .HasMany(f => f.Sections)
                .WithRequired()
                .HasForeignKey(s => s.PageId)
                .WillCascadeOnDelete();

            // Section - ControlContainers : one to many
            modelBuilder.Entity<FormSection>()
                .HasMany(f => f.ControlContainers)
                .WithRequired()
                .HasForeignKey(s => s.SectionId)
                .WillCascadeOnDelete();

            // ControlContainer - FormControl : one to many
            modelBuilder.Entity<FormControlContainer>()
                .HasMany(f => f.Controls)
                .WithRequired()
                .HasForeignKey(c => c.ContainerId)
                .WillCascadeOnDelete();

            // ControlContainer - ControlContainerProperty : one to many
            modelBuilder.Entity<FormControlContainer>()
                .HasMany(f => f.Properties)
                .WithOptional()
                .HasForeignKey(p => p.ContainerId)
                .WillCascadeOnDelete();

            // Task - PerformanceData : one to many
            modelBuilder.Entity<Task>()
                .HasMany(t => t.PerformanceData)
                .WithRequired()
                .HasForeignKey(p => p.TaskId)
                .WillCascadeOnDelete();

            // DeadlineState-DeadlineStateAction : one to many
            modelBuilder.Entity<DeadlineState>()
                .HasMany(s => s.Actions)
                .WithRequired(a => a.InitialState)
                .HasForeignKey(a => a.InitialStateId)
                .WillCascadeOnDelete();

            // DeadlineRuleSet-DeadlineState : one to many
            modelBuilder.Entity<DeadlineRuleSet>()
                .HasMany(r => r.States)
                .WithRequired(s => s.RuleSet)
                .HasForeignKey(s => new { s.DeadlineRuleSetId, s.Version })
                .WillCascadeOnDelete();

            // Tasks-DeadlineInformation : one to many
            modelBuilder.Entity<Task>()
                .HasMany(t => t.DeadlineEntries)
                .WithRequired(d => d.Task)
                .HasForeignKey(d => d.TaskId)
                .WillCascadeOnDelete();

            // FormTemplates-FormTemplateAttributes
            // one-to-many with cascade delete
            modelBuilder.Entity<FormTemplate>()
                .HasMany(f => f.FormTemplateAttributes)
                .WithRequired()
                .HasForeignKey(ea => ea.FormTemplateId)
                .WillCascadeOnDelete();

            // Task - LanguageText (DeadlineState) : many to one
            modelBuilder.Entity<Task>()
                .HasOptional(x => x.DeadlineStateText)
                .WithMany()
                .HasForeignKey(x => x.DeadlineStateTextId)
                .WillCascadeOnDelete(false);

            // Tasks - TaskComments
            // one-to-many with cascade delete
            modelBuilder.Entity<Task>()
               .HasMany(t => t.Comments)
               .WithRequired(tc=>tc.Task)
               .WillCascadeOnDelete();

            // ReasonActions - DeadlineStateActions and DeadlineChangeReasons
            // many-to-many
            modelBuilder.Entity<DeadlineChangeReason>()
                        .HasMany(cr => cr.Actions)
                        .WithMany(a => a.Reasons)
                        .Map(x =>
                                 {
                                     x.ToTable("ReasonActions");
                                     x.MapLeftKey("ActionId");
                                     x.MapRightKey("ReasonId");
                                 });

            // IntegrationId is not a conventional key name (Id or IntegrationConfigurationId), so
            // without this EF would find no key and model validation would fail.
            modelBuilder.Entity<IntegrationConfiguration>()
                .HasKey(t => t.IntegrationId);

        }
        /// <summary>
        /// Returns the generic set only for whitelisted types and null otherwise, so callers must
        /// check for null. For example, GetSet&lt;Task&gt;() returns the tasks set, while
        /// GetSet&lt;FormPage&gt;() returns null even though a FormPages table is mapped.
        /// </summary>
        public IDbSet<TEntity> GetSet<TEntity>() where TEntity : class
        {
            return _dbSetTypes.Contains(typeof(TEntity)) ? Set<TEntity>() : null;
        }

        /// <summary>
        /// Exposes the same DbConnection EF uses, so raw ADO.NET commands share its open state and
        /// any current transaction.
        /// </summary>
        public IDbConnection Connection
        {
            get { return Database.Connection; }
        }

        /// <summary>
        /// Lets a caller turn detection back on for a batch of edits and off again for bulk loads.
        /// The value applies to this instance only.
        /// </summary>
        public bool AutoDetectChanges
        {
            get { return Configuration.AutoDetectChangesEnabled; }
            set { Configuration.AutoDetectChangesEnabled = value; }
        }

        /// <summary>
        /// EF opens the connection if needed and begins a transaction on it. The result is wrapped
        /// so callers only see IDbTransaction; SaveChanges on this context enlists in it until it
        /// is committed or disposed.
        /// </summary>
        public IDbTransaction BeginTransaction()
        {
            return new DbTransaction(Database.BeginTransaction());
        }

        /// <summary>
        /// The type check rejects initialisers built for any other context type, including
        /// subclasses of ClientContext, by throwing ArgumentException.
        /// </summary>
        public void SetInitialiser<T>(IDatabaseInitializer<T> initialiser) where T : DbContext
        {
            if (typeof(T) != typeof(ClientContext)) throw new ArgumentException("initialiser");
            Database.SetInitializer(initialiser);
        }

        public void Initialise()
        {
            // Passing true forces the initialiser to run even if it already ran for this context
            // type in the AppDomain, so repeated calls repeat its work.
            Database.Initialize(true);
        }

        public void SetState(object entity, EntityState state)
        {
            // Entry attaches a detached entity first, so this both attaches and sets the state.
            // Setting Modified marks every property as changed, so an update writes all columns.
            Entry(entity).State = state;
        }

        public void DetectChanges()
        {
            // Compares each tracked entity with its snapshot. With automatic detection off, this
            // is the step that makes direct edits to loaded entities visible to SaveChanges.
            ChangeTracker.DetectChanges();
        }

        /// <summary>
        /// Explicit interface implementation that forwards to DbContext.Entry, so the interface can
        /// expose entries without hiding the base class's public Entry method.
        /// </summary>
        DbEntityEntry<T> IDbContext.Entry<T>(T entity)
        {
            return Entry(entity);
        }
    }
}
