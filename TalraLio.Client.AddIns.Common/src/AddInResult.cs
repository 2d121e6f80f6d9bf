/*
 * Pairs the wrapped add-ins that initialised with an AggregateException of load failures. The
 * exception is null when none failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.AddIns.Common;

[ExcludeFromCodeCoverage]
public class AddInResult<TResult>
{
    public AddInResult(List<TResult> addIns, AggregateException exception)
    {
        AddIns = addIns;
        Exception = exception;
    }
    public AggregateException Exception { get; private set; }
    public List<TResult> AddIns { get; private set; }
}
