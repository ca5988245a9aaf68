namespace GalriVo.Base.UI.Visuals.Charts
{
    /// <summary>
    /// How a chart series is drawn. Each value's display name is the resource
    /// ChartSeriesType_&lt;value&gt;.
    /// </summary>
    public enum ChartSeriesType
    {
        Point,
        FastPoint,
        Bubble,
        Line,
        Spline,
        StepLine,
        FastLine,
        Bar,
        StackedBar,
        StackedBar100,
        Column,
        StackedColumn,
        StackedColumn100,
        Area,
        SplineArea,
        StackedArea,
        StackedArea100,
        Pie,
        Doughnut,
        Stock,
        Candlestick,
        Range,
        SplineRange,
        RangeBar,
        RangeColumn,
        Radar,
        Polar,
        ErrorBar,
        BoxPlot,
        Renko,
        ThreeLineBreak,
        Kagi,
        PointAndFigure,
        Funnel,
        Pyramid
    }
}
