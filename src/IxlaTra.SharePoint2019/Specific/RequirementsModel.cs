/*
 * Runs four prerequisite checks in order: the Foundation API, the Server API, farm administrator
 * rights, and a reachable activation server. Each check first shows a "checking" state, then shows
 * its result and returns whether it passed. Only the Server API check can never fail, because it
 * only warns.
 */
using System;
using System.Security.Principal;
using Microsoft.SharePoint.Administration;

namespace Renrivan.Licensing.Toolkit.Specific
{
    public class RequirementsModel : Renrivan.Licensing.Toolkit.RequirementsModel
    {
        protected override bool CheckRequirement1()
        {
            this.SetCheckState1(CheckState.Check("Checking whether SharePoint Foundation 2019 API is available..."));
            var contextTypeName = "Microsoft.SharePoint.SPContext, Microsoft.SharePoint, Version=16.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
            var contextType = Type.GetType(contextTypeName);
            // A type is accepted only if its resolved assembly-qualified name exactly matches the
            // requested string. A type that resolves to a different assembly version therefore
            // counts as missing.
            if (contextType != null && contextType.AssemblyQualifiedName != contextTypeName)
                contextType = null;
            if (contextType != null)
                this.SetCheckState1(CheckState.Ok("SharePoint Foundation 2019 API is available."));
            else
                this.SetCheckState1(CheckState.Fail("SharePoint Foundation 2019 API is not available."));
            return contextType != null;
        }

        protected override bool CheckRequirement2()
        {
            this.SetCheckState2(CheckState.Check("Checking whether SharePoint Server 2019 API is available..."));
            var contextTypeName = "Microsoft.Office.Server.ServerContext, Microsoft.Office.Server, Version=16.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
            var contextType = Type.GetType(contextTypeName);
            if (contextType != null && contextType.AssemblyQualifiedName != contextTypeName)
                contextType = null;
            if (contextType != null)
                this.SetCheckState2(CheckState.Ok("SharePoint Server 2019 API is available."));
            else
                this.SetCheckState2(CheckState.Warn("SharePoint Server 2019 API is not available."));
            // Always returns true, so a missing Server API shows a warning but does not block
            // anything.
            return true;// not needed for SP foundation
        }

        protected override bool CheckRequirement3()
        {
            this.SetCheckState3(CheckState.Check("Checking whether administrative access is possible..."));
            // If there is no local farm, access is reported as impossible and no permission check
            // is attempted.
            var adminAccess = SPFarm.Local != null && SPFarm.Local.CurrentUserIsAdministrator();
            if (adminAccess)
                this.SetCheckState3(CheckState.Ok("Administrative access is possible."));
            else
                this.SetCheckState3(CheckState.Fail("Administrative access is not possible."));
            return adminAccess;
        }

        protected override bool CheckRequirement4()
        {
            this.SetCheckState4(CheckState.Check("Checking whether connecting to activation server is possible..."));
            var server = false;
            using (var client = new ActivationClient())
                try
                {
                    client.LoadLicense("PING");
                    server = true;
                }
                catch
                {
                }
            if (server)
                this.SetCheckState4(CheckState.Ok("Connecting to activation server is possible."));
            else
                this.SetCheckState4(CheckState.Fail("Connecting to activation server is not possible."));
            return server;
        }
    }
}
