#version 120
// Pfeiltextur in Strömungsrichtung gedreht, Farbe aus color und der Transferfunktion beim Betrag
uniform sampler2D arrowTex;
uniform sampler1D transfer;
uniform vec3 color;
varying vec2 dir;
varying float mag;

void main()
{
    vec2 p = vec2(gl_PointCoord.x - 0.5, 0.5 - gl_PointCoord.y);
    vec2 t = vec2(dot(p, dir), dot(p, vec2(-dir.y, dir.x))) + 0.5;
    if (t.x < 0.0 || t.x > 1.0 || t.y < 0.0 || t.y > 1.0)
        discard;
    vec4 arrow = texture2D(arrowTex, t);
    vec4 tf = texture1D(transfer, mag);
    gl_FragColor = vec4(arrow.rgb * mix(color, tf.rgb, tf.a), arrow.a);
}
