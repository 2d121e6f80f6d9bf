/*
 * The contract every add-in's host-side view fulfils.
 */
using System;
using System.Globalization;

namespace TalraLio.Client.AddIns.Common;

public interface IHostView
{
    Guid Id { get; }
    string Name { get; }
    void Initialise(CultureInfo culture);
    void Close();
}
