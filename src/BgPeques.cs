using UnityEngine;

/// <summary>
/// One background of the Customize panel: its number, its thumbnail and the total score that unlocks it.
/// </summary>
[System.Serializable]
public class BgPeques
{
	public int numero;
	public GameObject grafico;
	public int precio;
	public bool seleccionada;
	public bool desbloqueado;
}
