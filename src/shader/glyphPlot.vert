#version 120
// Point-Sprite je Stromliniensegment: die Texturkoordinate trägt die Richtung + 0.5
uniform float size;
varying vec2 dir;

void main()
{
    vec2 d = gl_MultiTexCoord0.st - 0.5;
    dir = length(d) > 0.0 ? normalize(d) : vec2(1.0, 0.0);
    gl_PointSize = size * length(d);
    gl_Position = ftransform();
}
