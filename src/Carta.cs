using UnityEngine;

/// <summary>
/// One card of the deck: its value, its graphic and where it lies on the table.
/// </summary>
[System.Serializable]
public class Carta
{
	public int numero;
	public GameObject grafico;
	public tk2dTextMesh txtNumeroArriba;
	public tk2dTextMesh txtNumeroAbajo;
	public tk2dSprite scriptSprite;
	public bool esSeleccionable;
	public bool estaSeleccionada;
	// Table slot 0-21, or -1 for the reserve card.
	public int posicion;
	public bool comodin;

	public Carta(int numero)
	{
		this.numero = numero;
	}
}
