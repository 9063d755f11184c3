#version 120
// Point-Sprite je Pfeil: Geschwindigkeit aus der Textur (um 0.5 zentriert), Größe nach Betrag
uniform sampler2D velocity;
uniform float maxMag;
uniform float size;
varying vec2 dir;
varying float mag;

void main()
{
    vec2 v = texture2D(velocity, gl_MultiTexCoord0.st).xy - 0.5;
    mag = length(v) / maxMag;
    dir = mag > 0.0 ? normalize(v) : vec2(1.0, 0.0);
    gl_PointSize = size * mag;
    gl_Position = ftransform();
}
