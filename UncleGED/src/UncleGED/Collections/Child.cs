namespace UncleGED.Collections 
{
    /// <summary>
    /// Links a child's ID to a family ID; both are null until set.
    /// </summary>
    public class Child
{
    private string mvarFamilyID;//local copy
    private string mvarChildID;//local copy
    public Child()
    {
    }
    //property ChildID
    public string ChildID
    {
        get
        {
                return mvarChildID;
        }
        set
        {
                mvarChildID = value;
        }
    }//end method ChildID

    //property FamilyID
    public string FamilyID
    {
        get
        {
                return mvarFamilyID;
        }
        set
        {
                mvarFamilyID = value;
        }
    }//end method FamilyID

}//end of class Child
}
