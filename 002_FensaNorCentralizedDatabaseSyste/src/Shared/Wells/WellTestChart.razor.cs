/*
 * Loads accepted well test validations and the latest open well test, turns them into X/Y point
 * arrays for eight scatter charts, and sends those arrays to the charts. OnInitializedAsync runs
 * the two mediator queries at the same time, then calls the eight Set methods one after another.
 * Each Set method first fills its point fields and then reads the matching config property, which
 * builds a new config around the current arrays, so the fields must be assigned before the
 * UpdateAsync call. Accepted records form the black "Accepted" series and the open test forms the
 * blue "New" series. Load errors go to the notification service instead of being thrown.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells;

using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using Brinotro.Core.UI.Charts;
using MediatR;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using Point = Brinotro.Core.UI.Charts.Point;

public partial class WellTestChart : ComponentBase
{
    /// <summary>
    /// Bounds the accepted-test query; when it is null, the ?. operator sends both FromDate and
    /// ToDate as null.
    /// </summary>
    [Parameter]
    public DateRange DateRange { get; set; }

    [Inject]
    public BrinotroNotificationService BrinotroNotificationService { get; set; }

    /// <summary>
    /// Supplies the localized axis titles; the two water charts use a fixed "Water" title instead.
    /// </summary>
    [Inject]
    private IStringLocalizer<Resource> StringLocalizer { get; set; }

    /// <summary>
    /// Accepted records from LoadDataAsync, at most 100. It starts empty, so if the load fails the
    /// Set methods build empty accepted series.
    /// </summary>
    ICollection<AcceptedWellTestValidation> data = Array.Empty<AcceptedWellTestValidation>();
    /// <summary>
    /// The open test from LoadWellTestDataAsync: at most one row, and possibly none after the
    /// status filter.
    /// </summary>
    ICollection<WellTestValidation> wellTestData = Array.Empty<WellTestValidation>();

    /// <summary>
    /// Number of records on the returned page, so never more than the requested 100.
    /// </summary>
    int count;
    /// <summary>
    /// Both loads set this to true when they start and to false only after they succeed.
    /// </summary>
    bool isLoading;

    [Inject]
    private IScopedMediator Mediator { get; set; }

    /// <summary>
    /// Shared by every axis title. It is static, so one instance serves all instances of the
    /// component.
    /// </summary>
    static Font DefaultFont = new()
    {
        Size = 16,
        Family = "Poppins,Arial,Helvetica,sans-serif"
    };

    /// <summary>
    /// Series arrays, each filled by one Set method. Names that start with "accepted" come from
    /// data and the others from wellTestData. Each stays null until its Set method runs.
    /// </summary>
    Point[] acceptedWHSPWHPOverGasRate;
    Point[] acceptedGasRateOverChoke;
    Point[] gasRateOverChoke;
    Point[] acceptedWHPOverGasRate;
    Point[] whpOverGasRate;
    Point[] acceptedWHPOverChoke;
    Point[] whpOverChoke;
    Point[] acceptedCondensateOverGasRate;
    Point[] condensateOverGasRate;
    Point[] acceptedCondensateOverChoke;
    Point[] condensateOverChoke;
    Point[] acceptedWaterOverGasRate;
    Point[] waterOverGasRate;
    Point[] acceptedWaterOverChoke;
    Point[] waterOverChoke;


    /// <summary>
    /// Chart that SetWHSPWHPOverGasRateAsync sends data to. UpdateAsync is called on it without a
    /// null check, so it must be assigned before that method runs.
    /// </summary>
    Chart<ScatterChartConfig>? wHSPWHPOverGasRateChart;
    /// <summary>
    /// The property is expression-bodied, so every read builds a new config that holds whatever the
    /// point fields reference at that moment. The Y axis is logarithmic.
    /// </summary>
    public ScatterChartConfig wHSPWHPOverGasRateConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Qg"]} (MMscfd)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 60,
                },
                Y = new ScaleOptionY()
                {
                    Type = "logarithmic",
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Psip^2 - Pwf^2"]} (psi²)",
                        Font = DefaultFont
                    },
                }
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    // This is the only dataset in the chart, so the open test gets no "New" series
                    // here.
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey ",
                    Data = acceptedWHSPWHPOverGasRate,
                    PointRadius= 6,
                },
            }
        },

    };

    /// <summary>
    /// Choke runs from 0 to 120 percent on X. The gas rate Y axis starts at -20, which leaves room
    /// below zero.
    /// </summary>
    Chart<ScatterChartConfig>? gasRateOverChokeChart;
    public ScatterChartConfig gasRateOverChokeConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Choke Size"]} (%)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 120,
                },
                Y = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Qg"]} (MMscfd)",
                        Font = DefaultFont
                    },
                    Min = -20,
                },
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    // The first dataset is the open test in blue and the second is accepted
                    // history in black; the same pair appears in every chart below.
                    Label = "New",
                    BackgroundColor = "blue",
                    BorderColor = "white",
                    Data = gasRateOverChoke,
                    PointRadius= 6,
                },
                new ChartDataset<Point>()
                {
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey ",
                    Data = acceptedGasRateOverChoke,
                    PointRadius= 6,
                },
            }
        },
    };

    /// <summary>
    /// Gas rate runs from 0 to 60 on X against WHP on Y, and the Y axis has no fixed bounds.
    /// </summary>
    Chart<ScatterChartConfig>? wHPOverGasRateChart;
    public ScatterChartConfig wHPOverGasRateConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Qg"]} (MMscfd)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 60,
                },
                Y = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["WHP"]} (bar)",
                        Font = DefaultFont
                    },
                }
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    Label = "New",
                    BackgroundColor = "blue",
                    BorderColor = "white",
                    Data = whpOverGasRate,
                    PointRadius= 6,
                },
                new ChartDataset<Point>()
                {
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey ",
                    Data = acceptedWHPOverGasRate,
                    PointRadius= 6,
                },
            }
        },

    };

    /// <summary>
    /// Choke from 0 to 120 against WHP; as in the previous chart, Y is unbounded.
    /// </summary>
    Chart<ScatterChartConfig>? wHPOverChokeChart;
    public ScatterChartConfig wHPOverChokeConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Choke Size"]} (%)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 120,
                },
                Y = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["WHP"]} (bar)",
                        Font = DefaultFont
                    },
                }
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    Label = "New",
                    BackgroundColor = "blue",
                    BorderColor = "white",
                    Data=whpOverChoke,
                    PointRadius= 6,
                },
                new ChartDataset<Point>()
                {
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey",
                    Data=acceptedWHPOverChoke,
                    PointRadius= 6,
                },
            }
        },

    };

    /// <summary>
    /// The condensate Y axis starts at -100, while X keeps the 0 to 60 gas rate range.
    /// </summary>
    Chart<ScatterChartConfig>? condensateOverGasRateChart;
    public ScatterChartConfig condensateOverGasRateConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Qg"]} (MMscfd)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 60,
                },
                Y = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Condensate"]} (Stbd)",
                        Font = DefaultFont
                    },
                    Min = -100,
                }
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    Label = "New",
                    BackgroundColor = "blue",
                    BorderColor = "white",
                    Data=condensateOverGasRate,
                    PointRadius= 6,
                },
                new ChartDataset<Point>()
                {
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey ",
                    Data=acceptedCondensateOverGasRate,
                    PointRadius= 6,
                },
            }
        },
    };

    /// <summary>
    /// Same condensate axis as the gas-rate chart, but X is choke from 0 to 120.
    /// </summary>
    Chart<ScatterChartConfig>? condensateOverChokeChart;
    public ScatterChartConfig condensateOverChokeConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Choke Size"]} (%)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 120,
                },
                Y = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Condensate"]} (Stbd)",
                        Font = DefaultFont
                    },
                    Min = -100,
                }
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    Label = "New",
                    BackgroundColor = "blue",
                    BorderColor = "white",
                    Data = condensateOverChoke,
                    PointRadius= 6,
                },
                new ChartDataset<Point>()
                {
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey",
                    Data = acceptedCondensateOverChoke,
                    PointRadius= 6,
                },
            }
        },
    };


    /// <summary>
    /// The water axis title is a literal string and is not looked up through StringLocalizer.
    /// </summary>
    Chart<ScatterChartConfig>? waterOverGasRateChart;
    public ScatterChartConfig waterOverGasRateConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Qg"]} (MMscfd)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 60,
                },
                Y = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"Water",
                        Font = DefaultFont
                    },
                    Min = -100,
                }
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    Label = "New",
                    BackgroundColor = "blue",
                    BorderColor = "white",
                    Data = waterOverGasRate,
                    PointRadius= 6,
                },
                new ChartDataset<Point>()
                {
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey",
                    Data = acceptedWaterOverGasRate,
                    PointRadius= 6,
                },
            }
        },

    };

    /// <summary>
    /// Same water Y axis starting at -100, with choke on X from 0 to 120.
    /// </summary>
    Chart<ScatterChartConfig>? waterOverChokeChart;
    public ScatterChartConfig waterOverChokeConfig => new()
    {
        Options = new ChartOption()
        {
            MaintainAspectRatio = false,
            Scales = new()
            {
                X = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"{StringLocalizer["Choke Size"]} (%)",
                        Font = DefaultFont
                    },
                    Min = 0,
                    Max = 120,
                },
                Y = new()
                {
                    Display = true,
                    Title = new()
                    {
                        Display = true,
                        Text = $"Water",
                        Font = DefaultFont
                    },
                    Min = -100,
                }
            }
        },
        Data = new ChartData<Point>()
        {
            Datasets = new ChartDataset<Point>[]
            {
                new ChartDataset<Point>()
                {
                    Label = "New",
                    BackgroundColor = "blue",
                    BorderColor = "white",
                    Data =  waterOverChoke,
                    PointRadius= 6,
                },
                new ChartDataset<Point>()
                {
                    Label = "Accepted",
                    BackgroundColor = "black",
                    BorderColor = "grey",
                    Data = acceptedWaterOverChoke,
                    PointRadius= 6,
                },
            }
        },

    };

    /// <summary>
    /// The two loads run at the same time and both must finish before any Set method, because the
    /// Set methods read data and wellTestData. Neither load rethrows, so WhenAll completes even
    /// after a failure, and the Set methods then use whatever the fields still hold.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await Task.WhenAll(
            LoadWellTestDataAsync(),
            LoadDataAsync()
        );

        // Each Set method awaits its own chart update before the next one starts, so the charts
        // refresh one at a time in this order.
        await SetWHSPWHPOverGasRateAsync();
        await SetGasRateOverChokeAsync();
        await SetWHPOverGasRateAsync();
        await SetWHPOverChokeAsync();
        await SetCondensateOverGasRateAsync();
        await SetCondensateOverChokeAsync();
        await SetWaterOverGasRateAsync();
        await SetWaterOverChokeAsync();
    }

    /// <summary>
    /// Records without a GasTestRate are skipped, and WHSPWHP is used as the Y value as it is.
    /// </summary>
    private async Task SetWHSPWHPOverGasRateAsync()
    {
        acceptedWHSPWHPOverGasRate = data
            .Where(data => data.GasTestRate != null)
            .Select(x => new Point()
            {
                X = (double)x.GasTestRate.Value,
                Y = x.WHSPWHP,
            }).ToArray();

        // The config is read after the assignment above, so the update carries the new array and
        // not null.
        await wHSPWHPOverGasRateChart.UpdateAsync(wHSPWHPOverGasRateConfig.Data);
    }

    /// <summary>
    /// Accepted rows without a Choke or GasTestRate are skipped. The open test in wellTestData is
    /// read through .Value without filtering, so it must carry both or the call throws.
    /// </summary>
    private async Task SetGasRateOverChokeAsync()
    {
        acceptedGasRateOverChoke = data.Where(x => x.Choke != null && x.GasTestRate != null).Select(x => new Point()
        {
            X = (double)x.Choke.Value,
            Y = (double)x.GasTestRate!.Value,
        }).ToArray();

        // Gives zero or one point, because wellTestData holds at most one row.
        gasRateOverChoke = wellTestData.Select(x => new Point()
        {
            X = (double)x.Choke!.Value,
            Y = (double)x.GasTestRate!.Value,
        }).ToArray();

        await gasRateOverChokeChart.UpdateAsync(gasRateOverChokeConfig.Data);
    }

    private async Task SetWHPOverGasRateAsync()
    {
        // Only GasTestRate is filtered, so WHP is read through .Value on every accepted row that
        // has a gas rate.
        acceptedWHPOverGasRate = data.Where(x => x.GasTestRate != null).Select(x => new Point()
        {
            X = (double)x.GasTestRate!.Value,
            Y = (double)x.WHP!.Value,
        }).ToArray();

        // Reads the same two fields from the open test. An empty wellTestData gives an empty "New"
        // series.
        whpOverGasRate = wellTestData.Select(x => new Point()
        {
            X = (double)x.GasTestRate!.Value,
            Y = (double)x.WHP!.Value,
        }).ToArray();

        await wHPOverGasRateChart.UpdateAsync(wHPOverGasRateConfig.Data);
    }

    private async Task SetWHPOverChokeAsync()
    {
        // Filtered on Choke only; WHP is then read from every row that remains.
        acceptedWHPOverChoke = data.Where(x => x.Choke != null).Select(x => new Point()
        {
            X = (double)x.Choke.Value,
            Y = (double)x.WHP!.Value,
        }).ToArray();

        whpOverChoke = wellTestData.Select(x => new Point()
        {
            X = (double)x.Choke.Value,
            Y = (double)x.WHP!.Value,
        }).ToArray();


        await wHPOverChokeChart.UpdateAsync(wHPOverChokeConfig.Data);
    }

    private async Task SetCondensateOverGasRateAsync()
    {
        // Filtered on GasTestRate only; CondyTestRate is read from every row that remains.
        acceptedCondensateOverGasRate = data.Where(x => x.GasTestRate != null).Select(x => new Point()
        {
            X = (double)x.GasTestRate!.Value,
            Y = (double)x.CondyTestRate!.Value,
        }).ToArray();

        condensateOverGasRate = wellTestData.Select(x => new Point()
        {
            X = (double)x.GasTestRate!.Value,
            Y = (double)x.CondyTestRate!.Value,
        }).ToArray();

        await condensateOverGasRateChart.UpdateAsync(condensateOverGasRateConfig.Data);
    }

    private async Task SetCondensateOverChokeAsync()
    {
        // Filtered on Choke only; CondyTestRate is read from every row that remains.
        acceptedCondensateOverChoke = data.Where(x => x.Choke != null).Select(x => new Point()
        {
            X = (double)x.Choke.Value,
            Y = (double)x.CondyTestRate!.Value,
        }).ToArray();

        condensateOverChoke = wellTestData.Select(x => new Point()
        {
            X = (double)x.Choke!.Value,
            Y = (double)x.CondyTestRate!.Value,
        }).ToArray();

        await condensateOverChokeChart.UpdateAsync(condensateOverChokeConfig.Data);
    }

    private async Task SetWaterOverGasRateAsync()
    {
        // Accepted rows take water from ProdWater, while the open test below takes it from Water.
        acceptedWaterOverGasRate = data.Where(x => x.GasTestRate != null).Select(x => new Point()
        {
            X = (double)x.GasTestRate!.Value,
            Y = (double)x.ProdWater!.Value,
        }).ToArray();

        waterOverGasRate = wellTestData.Select(x => new Point()
        {
            X = (double)x.GasTestRate!.Value,
            Y = (double)x.Water!.Value,
        }).ToArray();

        await waterOverGasRateChart.UpdateAsync(waterOverGasRateConfig.Data);
    }

    private async Task SetWaterOverChokeAsync()
    {
        // Same field split as the gas-rate water chart: ProdWater for accepted rows and Water for
        // the open test.
        acceptedWaterOverChoke = data.Where(x => x.Choke != null).Select(x => new Point()
        {
            X = (double)x.Choke.Value,
            Y = (double)x.ProdWater!.Value,
        }).ToArray();

        waterOverChoke = wellTestData.Select(x => new Point()
        {
            X = (double)x.Choke!.Value,
            Y = (double)x.Water!.Value,
        }).ToArray();

        await waterOverChokeChart.UpdateAsync(waterOverChokeConfig.Data);
    }

    /// <summary>
    /// Fetches one page of accepted validations within DateRange. On failure the exception is shown
    /// through the notification service, and data keeps its previous value.
    /// </summary>
    async Task LoadDataAsync()
    {
        try
        {
            isLoading = true;

            // Skip 0 with Top 100 asks for a single page, so records past the first 100 never
            // reach the charts.
            var result = await Mediator.SendAsync(new AcceptedWellTestValidationQuery()
            {
                Skip = 0,
                Top = 100,
                FromDate = DateRange?.Start,
                ToDate = DateRange?.End
            });

            count = result.Data.Count;

            // Turned into a list so that each of the eight Set methods can enumerate it again.
            data = result.Data.ToList();

            isLoading = false;
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Fetches the one most recent opened well test and drops it if its production status is one of
    /// three excluded values. Example: if the latest open test is ST1_Shut_in, wellTestData becomes
    /// empty and every "New" series is empty, even when an older open test exists, because only one
    /// row was requested.
    /// </summary>
    async Task LoadWellTestDataAsync()
    {
        try
        {
            isLoading = true;

            // Top 1 with TestEndTime sorted descending selects the open test that ended last.
            var result = await Mediator.SendAsync(new WellTestValidationQuery()
            {
                Skip = 0,
                Top = 1,
                SortDescriptors = new[]
                 {
                    new Radzen.SortDescriptor
                    {
                      SortOrder = Radzen.SortOrder.Descending,
                      Property = "TestEndTime",
                }
                  },
                Status = StatusEnum.Opened
            });

            // The status filter runs after the single-row fetch, so it can only remove that row
            // and never falls back to another test.
            wellTestData = result.Data
                .Where(x => x.ProdActivityStatus != ProductionActivityStatusValue.ST0_UPT)
                .Where(x => x.ProdActivityStatus != ProductionActivityStatusValue.ST7_PLANNED_SHUTDOWN)
                .Where(x => x.ProdActivityStatus != ProductionActivityStatusValue.ST1_Shut_in)
                .ToList();

            isLoading = false;
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }
}
