/*
 * Extends a form reference with a deleted flag, an optional external instance id and its title
 * settings, pages and routing rules; none of these collections is created here.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model
{
    public class Form: FormRef
    {
        public Guid? ExternalInstanceId { get; set; }

        public bool Deleted { get; set; }

        public ICollection<FormTitleSetting> FormTitleSettings { get; set; }

        public ICollection<FormPage> Pages { get; set; }

        public ICollection<FormRoutingRule> RoutingRules { get; set; }
    }
}
