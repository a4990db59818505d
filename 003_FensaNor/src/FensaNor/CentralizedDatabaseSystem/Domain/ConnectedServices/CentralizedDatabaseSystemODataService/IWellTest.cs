/*
 * Describes the common shape of a well test record: a UI date, nullable TimeSpan start time, end
 * time and duration, the well name, and a status taken from the well-test validation enum.
 */
using System;
using System.ComponentModel.DataAnnotations;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ConnectedServices.CentralizedDatabaseSystemODataService
{
    public interface IWellTest
    {
        DateTime DateUI { get; set; }

        TimeSpan? TestStartTime { get; set; }

        TimeSpan? TestEndTime { get; set; }

        TimeSpan? Duration { get; set; }

        string WellName { get; set; }

        StatusEnum Status { get; set; }
    }
}
