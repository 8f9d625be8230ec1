// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory farm.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Microsoft.SharePoint.Administration
{
    public class SPFarm
    {
        internal readonly SPWebService ContentService = new SPWebService();
        internal readonly SPAdministrationWebApplication AdministrationWebApplication;

        public SPFarm(string displayName, SecurityIdentifier serviceAccount, Uri centralAdministration)
        {
            DisplayName = displayName;
            DefaultServiceAccount = new SPProcessAccount(serviceAccount);
            AdministrationWebApplication = new SPAdministrationWebApplication(this, centralAdministration);
        }

        public static SPFarm Local { get; set; }
        public Guid Id { get; } = Guid.NewGuid();
        public string DisplayName { get; }
        public Hashtable Properties { get; } = new Hashtable();
        public SPProcessAccount DefaultServiceAccount { get; }
        public SPServerCollection Servers { get; } = new SPServerCollection();
        public SPSolutionCollection Solutions { get; } = new SPSolutionCollection();
        public List<string> Administrators { get; } = new List<string>();

        /// <summary>
        /// Update stores nothing in this stub, so changes live only in memory; in SharePoint it
        /// writes the farm to the configuration database.
        /// </summary>
        public void Update()
        {
        }

        public bool CurrentUserIsAdministrator()
        {
            return Administrators.Contains(Environment.UserName);
        }

        public object GetObject(Guid id)
        {
            if (Servers.Contains(id))
                return Servers[id];
            return ContentService.WebApplications.FirstOrDefault(a => a.Id == id);
        }
    }
}
