using System;


namespace UncleGED.Collections 
{			
/// <summary>
/// A family record; the string fields start as empty strings, not null, so callers can read them
/// without a null check.
/// </summary>
public class Family
{
    private string mvarID = "";//local copy
    private string mvarHusband = "";//local copy
    private string mvarWife = "";//local copy
    private string mvarMarriageDateText = "";//local copy
    private string mvarMarriagePlace = "";//local copy
    private string mvarDivorcePlace = "";//local copy
    private string mvarDivorceDateText = "";//local copy
    private LifeEvents mvarLifeEvents = new LifeEvents();//object
    private Sources mvarSources = new Sources();//object

    /// <summary>
    /// HasChildren and DidMarry are flags set by the caller; nothing here derives them from other
    /// fields.
    /// </summary>
    private bool mvarHasChildren;//local copy
    private string mvarNotes = "";//local copy
    private string mvarReferenceNumber = "";//local copy
    private DateTime mvarLastChangeDate;//local copy
    private bool mvarDidMarry;
     /// <summary>
     /// Repeats the field initializers, so either place alone gives the same starting state.
     /// </summary>
     public Family()
    {
        mvarID = "";
        mvarHusband = "";
        mvarWife = "";
        mvarMarriageDateText = "";
        mvarMarriagePlace = "";
        mvarDivorcePlace = "";
        mvarDivorceDateText = "";
        mvarLifeEvents = new LifeEvents();
        mvarSources = new Sources();
        mvarHasChildren = false;
        mvarNotes = "";
        mvarReferenceNumber = "";
        // new DateTime() is DateTime.MinValue, which stands for no change date recorded.
        mvarLastChangeDate = new DateTime();
        mvarDidMarry = false;
    }

    //property LastChangeDate
    public DateTime LastChangeDate
    {
        get
        {
                return mvarLastChangeDate;
        }
        set
        {
                mvarLastChangeDate = value;
        }
    }//end method LastChangeDate

    //property ReferenceNumber
    public string ReferenceNumber
    {
        get
        {
                return mvarReferenceNumber;
        }
        set
        {
                mvarReferenceNumber = value;
        }
    }//end method ReferenceNumber

    //property Notes
    public string Notes
    {
        get
        {
                return mvarNotes;
        }
        set
        {
                mvarNotes = value;
        }
    }//end method Notes

    //property HasChildren
    public bool HasChildren
    {
        get
        {
                return mvarHasChildren;
        }
        set
        {
                mvarHasChildren = value;
        }
    }//end method HasChildren

    //property Sources
    public Sources Sources
    {
        get
        {
                return mvarSources;
        }
        set
        {
                mvarSources = value;
        }
    }//end method Sources

    //property LifeEvents
    public LifeEvents LifeEvents
    {
        get
        {
                return mvarLifeEvents;
        }
        set
        {
                mvarLifeEvents = value;
        }
    }//end method LifeEvents

    //property DivorceDateText
    public string DivorceDateText
    {
        get
        {
                return mvarDivorceDateText;
        }
        set
        {
                mvarDivorceDateText = value;
        }
    }//end method DivorceDateText

    //property DivorcePlace
    public string DivorcePlace
    {
        get
        {
                return mvarDivorcePlace;
        }
        set
        {
                mvarDivorcePlace = value;
        }
    }//end method DivorcePlace

    //property MarriagePlace
    public string MarriagePlace
    {
        get
        {
                return mvarMarriagePlace;
        }
        set
        {
                mvarMarriagePlace = value;
        }
    }//end method MarriagePlace

    //property MarriageDateText
    public string MarriageDateText
    {
        get
        {
                return mvarMarriageDateText;
        }
        set
        {
                mvarMarriageDateText = value;
        }
    }//end method MarriageDateText

    //property Wife
    public string Wife
    {
        get
        {
                return mvarWife;
        }
        set
        {
                mvarWife = value;
        }
    }//end method Wife

    //property Husband
    public string Husband
    {
        get
        {
                return mvarHusband;
        }
        set
        {
                mvarHusband = value;
        }
    }//end method Husband

    //property ID
    public string ID
    {
        get
        {
                return mvarID;
        }
        set
        {
                mvarID = value;
        }
    }//end method ID

    //property DidMarry
    public bool DidMarry
    {
        get
        {
                return mvarDidMarry;
        }
        set
        {
                mvarDidMarry = value;
        }
    }//end method DidMarry
}//end of class Family
}
