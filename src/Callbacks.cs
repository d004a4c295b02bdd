/// <summary>
/// Declares three delegate types, each taking one untyped response object and returning nothing.
/// </summary>
public delegate void KongResponseDelegate(object response);
public delegate void LORDATIXResponseDelegate(object response);
public delegate void TwitterResponseDelegate(object response);
