/*
 * Stores eight strings describing a GEDCOM file's source, version, creation stamp, source file and
 * submitter. Each property is a plain get/set over its own private field, with no parsing,
 * trimming or validation.
 */
using System;

namespace UncleGED.Collections 
{			
public class GedcomFileInfo
{
    private string mvarSource;
    private string mvarSourceName;
    private string mvarVersion;
    /// <summary>
    /// The creation date and time are kept as raw strings, not DateTime, so any text is accepted
    /// and nothing is parsed here.
    /// </summary>
    private string mvarCreationDate;
    private string mvarCreationTime;
    private string mvarSourceFile;
    private string mvarSubmitterName;
    private string mvarSubmitterEmail;
    /// <summary>
    /// The constructor sets nothing, so every field starts null, and an unset property returns null
    /// rather than an empty string.
    /// </summary>
    public GedcomFileInfo()
    {
    }
    public string SubmitterEmail
    {
        get
        {
                return mvarSubmitterEmail;
        }
        set
        {
                mvarSubmitterEmail = value;
        }
    }
    public string SubmitterName
    {
        get
        {
                return mvarSubmitterName;
        }
        set
        {
                mvarSubmitterName = value;}
    }
    public string SourceFile
    {
        get
        {
                return mvarSourceFile;
        }
        set
        {
                mvarSourceFile = value;
        }
    }
    public string CreationTime
    {
        get
        {
                return mvarCreationTime;
        }
        set
        {
                mvarCreationTime = value;
        }
    }
    public string CreationDate
    {
        get
        {
                return mvarCreationDate;
        }
        set
        {
                mvarCreationDate = value;
        }
    }
    public string Version
    {
        get
        {
                return mvarVersion;
        }
        set
        {
                mvarVersion = value;
        }
    }
    public string SourceName
    {
        get
        {
                return mvarSourceName;
        }
        set
        {
                mvarSourceName = value;
        }
    }
    public string Source
    {
        get
        {
                return mvarSource;
        }
        set
        {
                mvarSource = value;
        }
    }
}
}
