/*
 * Gives a model a Guid Id as its only required member.
 */
using System;

namespace TalraLio.Services.Common.Model
{
    public interface IModel
    {
        Guid Id { get; }
    }
}
