/*
 * Read contract for an API model: fetch all items or one by Guid.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Services
{
    public interface IBaseService<TApiModel>
        where TApiModel : class
    {
        ICollection<TApiModel> GetAll();

        TApiModel GetById(Guid itemId);
    }
}
