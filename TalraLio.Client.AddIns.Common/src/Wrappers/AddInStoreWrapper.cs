/*
 * Wraps the static AddInStore calls so that the host can be given another IAddInStore.
 */
using System;
using System.AddIn.Hosting;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TalraLio.Client.AddIns.Common.Wrappers;

public interface IAddInStore
{
    List<IAddInToken> FindAddIns(Type hostViewOfAddIn, string pipelineRootFolderPath);
    string[] Rebuild(string pipelineRootFolderPath);
}

[ExcludeFromCodeCoverage]
public class AddInStoreWrapper : IAddInStore
{
    public List<IAddInToken> FindAddIns(Type hostViewOfAddIn, string pipelineRootFolderPath)
    {
        // Each found AddInToken is wrapped in an AddInTokenWrapper, giving an empty list when
        // nothing matches.
        return AddInStore.FindAddIns(hostViewOfAddIn, pipelineRootFolderPath)
                         .ToList()
                         .Select(addIn =>(IAddInToken) new AddInTokenWrapper(addIn))
                         .ToList();
    }

    public string[] Rebuild(string pipelineRootFolderPath)
    {
        // Any rebuild failure is swallowed and reported as no warnings. FindAddIns then runs
        // against whatever cache already exists.
        try
        {
            return AddInStore.Rebuild(pipelineRootFolderPath);
        }
        catch
        {
            return new string[0];
        }
    }
}
