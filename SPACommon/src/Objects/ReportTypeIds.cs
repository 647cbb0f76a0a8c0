namespace SPACommon.Objects
{
    /// <summary>
    /// The report ids of the InternalReportType reports, one each.
    /// </summary>
    public static class ReportTypeIds
    {
        public const string SimpleListId = "{0F9BB382-3DD7-463f-A843-A3FE28A4D841}";
        public const string MatrixId = "{7FF53566-ACDF-4ead-8D97-E8822AA56F27}";
        public const string ComparisonId = "{846C2E37-F79D-4397-A33A-4F2831341B25}";
    }
}
