namespace MagImportXControl1 {
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	
	/// <summary>
	/// Event provider implementation for 'IMagImportXEvents'
	/// </summary>
	internal sealed partial class IMagImportXEvents_EventProvider : IMagImportXEvents_Event, IDisposable {
		/// <summary>Connection point container of the source object.</summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>Declaration for 'arrayEventSinkHelper' as 'System.Collections.ArrayList'.</summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>Declaration for 'connectionPoint' as 'System.Runtime.InteropServices.ComTypes.IConnectionPoint'.</summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
				
		/// <summary>
		/// The constructor leaves the connection point and the helper list unset, so both stay null
		/// until this method runs.
		/// </summary>
		private void Init() {
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint;
			
			// Get the connection point for this event interface.
			System.Guid tmpEventSinkGUID = new System.Guid(new byte[] { 0x98, 0xDC, 0xE8, 0xBE, 0x85, 0x14, 0x1A, 0x4F, 
			                                               0x8F, 0x94, 0xBD, 0x43, 0xE8, 0x8C, 0x44, 0x01 });
			// A failed lookup throws, leaving m_ConnectionPoint unset.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpEventSinkGUID, out tmpConnectionPoint);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmpConnectionPoint;
			
			// Create the list of event sink helpers for this event interface.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		
		public IMagImportXEvents_EventProvider(Object objectToConvert) {
			// The cast throws InvalidCastException unless the object implements
			// IConnectionPointContainer, so an unsuitable source fails here.
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)objectToConvert;
		}
		
		public void Dispose() {
			Finalize();
			// Cleanup has already run, so finalization is suppressed to prevent a second pass on
			// collection.
			GC.SuppressFinalize(this);
		}
	}
	
	#pragma warning restore 1591
}
