using UnityEngine;

public class MovimientoElementosMenu : MonoBehaviour {
	public bool _movimiento = false;
	private Vector3 _velocidad = Vector3.left * 1.55f;
	private Vector3 _posInicial = Vector3.right * 12.5f;
	
	private void Start(){
		// Static while idle so physics does not move it; Dynamic once moving.
		GetComponent<Rigidbody2D>().bodyType = (_movimiento ? RigidbodyType2D.Dynamic : RigidbodyType2D.Static);
	}
	
	public void Moverse(bool movimiento){
		_movimiento = movimiento;
		GetComponent<Rigidbody2D>().bodyType = (_movimiento ? RigidbodyType2D.Dynamic : RigidbodyType2D.Static);
	}
	
	private void Update () {
		// Wraps even when not moving; the position is local, while the movement step is applied in
		// world space.
		if(transform.localPosition.x < -12.0f){
			//si está muy a la izquierda, vuelve al punto más a la derecha a iniciarse su recorrido...
			transform.localPosition = _posInicial;
			transform.eulerAngles = Vector3.zero;
		}else if(_movimiento){
			transform.position += _velocidad * Time.deltaTime;
		}
	}
}
