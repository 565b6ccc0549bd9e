/*
 * Declares the COM interop surface for an ActiveX control's outgoing events: a dispatch-only
 * source interface whose eight methods carry DispIds 1 to 8, one managed delegate per event, and a
 * managed event interface. ComEventInterfaceAttribute ties that event interface to the source
 * interface and to the provider type it names. Through that pairing, .NET code can subscribe with
 * ordinary event syntax while the control raises events by DispId.
 */
namespace DPVActiveXLib
{
  using System;
  using System.Runtime.InteropServices;
  
  
  /// <summary>
  /// The control calls these methods through IDispatch and picks each one by its DispId, not by
  /// name or declaration order, so changing a DispId number or a parameter list breaks event
  /// delivery. The GUID has to match the control's own outgoing interface, or the connection is
  /// never made.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute()]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.GuidAttribute("54D3E545-BAF2-4312-A3BA-F493F9B12957")]
  public interface _DDPVActiveXEvents
  {          
    [System.Runtime.InteropServices.DispIdAttribute(1)]
    void zoomChanged(double zoom);
    
    [System.Runtime.InteropServices.DispIdAttribute(2)]
    void pageChanged(int currentPage);
    
    [System.Runtime.InteropServices.DispIdAttribute(3)]
    void pageCountChanged(int PageCount);
    
    [System.Runtime.InteropServices.DispIdAttribute(4)]
    void vScrollbarChanged(int max, int value);
    
    [System.Runtime.InteropServices.DispIdAttribute(5)]
    void hScrollbarChanged(int max, int value);
    
    [System.Runtime.InteropServices.DispIdAttribute(6)]
    void FocusGained(int pOldWnd);
    
    [System.Runtime.InteropServices.DispIdAttribute(7)]
    void FocusLost(int pNewWnd);
    
    [System.Runtime.InteropServices.DispIdAttribute(8)]
    void pageMouseDown(int pageNum, double XPos, double YPos);
  }
  
  /// <summary>
  /// Each delegate mirrors the parameters of the matching source method, so an event's arguments
  /// can be passed on unchanged. ComVisible(false) keeps these delegate types out of what is
  /// exported to COM.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_zoomChangedEventHandler(double zoom);
  
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_pageChangedEventHandler(int currentPage);
  
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_pageCountChangedEventHandler(int PageCount);
  
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_vScrollbarChangedEventHandler(int max, int value);
  
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_hScrollbarChangedEventHandler(int max, int value);
  
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_FocusGainedEventHandler(int pOldWnd);
  
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_FocusLostEventHandler(int pNewWnd);
  
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void _DDPVActiveXEvents_pageMouseDownEventHandler(int pageNum, double XPos, double YPos);
  
  /// <summary>
  /// Adding or removing a handler on these events goes through the provider type named in the
  /// attribute. Each event's delegate type must keep the same signature as its source method.
  /// </summary>
  [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_DDPVActiveXEvents), typeof(_DDPVActiveXEvents_EventProvider))]
  public interface _DDPVActiveXEvents_Event
  {
    event _DDPVActiveXEvents_zoomChangedEventHandler zoomChanged;
    
    event _DDPVActiveXEvents_pageChangedEventHandler pageChanged;
    
    event _DDPVActiveXEvents_pageCountChangedEventHandler pageCountChanged;
    
    event _DDPVActiveXEvents_vScrollbarChangedEventHandler vScrollbarChanged;
    
    event _DDPVActiveXEvents_hScrollbarChangedEventHandler hScrollbarChanged;
    
    event _DDPVActiveXEvents_FocusGainedEventHandler FocusGained;
    
    event _DDPVActiveXEvents_FocusLostEventHandler FocusLost;
    
    event _DDPVActiveXEvents_pageMouseDownEventHandler pageMouseDown;
  }
}
