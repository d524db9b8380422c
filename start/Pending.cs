// Placeholders for the src/ classes that the files built so far name but that later work brings into the
// build (each with its own web of scripts and engine parts). They hold only the members those files call
// and do nothing. Delete a placeholder when its src/ file comes into App.csproj.
using UnityEngine;

// Holds the course's point total that MainCanvasManager computes and shows (src/CanvasUserResults.cs).
public class CanvasUserResults : MonoBehaviour
{
    public int gesamtPunkte;
    public void OeffneContentUserResult() { }
}

public class ShopManager : MonoBehaviour { public void AboUebersichtAnzeigen() { } }
public class HilfeVideoPopupManager : MonoBehaviour { public void HilfePopupOeffnen() { } }
public class K1SprungManagerHydrogen : MonoBehaviour { public void PunkteNeuBerechnenUntereNavigationExtern() { } }
public class GameManagerModuleExtended : MonoBehaviour
{
    public void GetQuistionsBySingleMarker(string markerName_maxCount) { }
    public void V_SpringAnMarkerTimeline(string markerName) { }
}
public class Camera3DBewegung : MonoBehaviour { public void KameraInAusgangsposition() { } }
public class Camera3DBewegungBeleuchtungswand : MonoBehaviour { public void KameraInAusgangsposition() { } }
public class PlaceObjectOnPlane : MonoBehaviour { public void SetObjectNew() { } }

namespace Hydrogen
{
    public class Camera3DBewegungHydrogen : MonoBehaviour { public void KameraInAusgangsposition() { } }
}
