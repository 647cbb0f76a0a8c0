/*
 * Mutable pair of a release date and a version string, exposed through getter and setter methods
 * rather than properties, and declared outside any namespace.
 */
using System;

public class Release
{
    private DateTime date;
    private string version;

    public Release(DateTime date, string version)
    {
        this.date = date;
        this.version = version;
    }

    public DateTime getDate()
    {
        return date;
    }

    public void setDate(DateTime date)
    {
        this.date = date;
    }

    public string getVersion()
    {
        return version;
    }

    public void setVersion(string version)
    {
        this.version = version;
    }
}
